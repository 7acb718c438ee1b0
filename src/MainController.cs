/*
 * Drives the gun screen. Awake fills four parallel per-type stat tables of eight entries each,
 * read at index choose - 1. SetChooseGuns builds five skin variants of the chosen type, hands them
 * to the snap scroller and creates a shell pool. SetGun and SetGunStart keep the scroller, skin
 * buttons, silencer sprite, lock popup and ammo texts in step with currentGun, which is 1-based
 * and 0 after Reset. ShellShot launches pooled shells, FixedUpdate returns fallen shells to the
 * pool, and Reset destroys guns and shells so the next SetChooseGuns starts clean.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
public class MainController : MonoBehaviour
{
    public GameObject ads;
    public GameObject silencerButton;
    public Image[] skinNums;
    public Sprite[] skinBtnSpriteM;
    public GameObject skinSelected;

    [HideInInspector]
    public AdmobController adMob;
    public static MainController instance;
    [HideInInspector]
    public int currentGun;
    [HideInInspector]
    public int lastGun;

    public Button silencerBtn;
    public Sprite[] silencerBtnSprite;

    private GameObject gunsLayout;

    private GOStack shellStack;
    private GameObject shells;

    private float selectSpeed=1000;
    private Vector3 targetSkinSelectedPos;

    /// <summary>
    /// choose is the 1-based gun type; it picks the prefab names and the stat table index.
    /// </summary>
    [HideInInspector]public int choose=1;
    private List<GameObject> allGuns = new List<GameObject>();
    /// <summary>
    /// The four lists below are parallel per-type tables read at choose - 1, so choose must be 1 to
    /// 8.
    /// </summary>
    private List<int> bulletsCount= new List<int>();
    private List<int> magForces= new List<int>();
    private List<float> sliderDelta = new List<float>();
    private List<float> sliderSpeed = new List<float>();

    public Text currentBullets;
    public Text maxBullets;
    private float shellSpeed=400f;
    void Awake()
    {
        instance = this;
        adMob = ads.GetComponent<AdmobController>();
        adMob.Init(true);

        // Both lookups read ScreenController.instance, so that object's instance must already be
        // set when this Awake runs.
        gunsLayout = SFun.getChildGameObject(ScreenController.instance.gameMenu, "guns");
        shells = SFun.getChildGameObject(ScreenController.instance.gameMenu, "shells");

        // Stored once; CheckSelected keeps pulling the skin highlight back to this position.
        targetSkinSelectedPos = skinSelected.transform.position;

        bulletsCount.Add(20);
        bulletsCount.Add(13);
        bulletsCount.Add(12);
        bulletsCount.Add(7);
        bulletsCount.Add(30);
        bulletsCount.Add(30);
        bulletsCount.Add(20);
        bulletsCount.Add(10);

        magForces.Add(200);
        magForces.Add(200);
        magForces.Add(200);
        magForces.Add(200);
        magForces.Add(0);
        magForces.Add(0);
        magForces.Add(0);
        magForces.Add(0);

        sliderDelta.Add(0.17f);
        sliderDelta.Add(0.17f);
        sliderDelta.Add(0.17f);
        sliderDelta.Add(0.17f);
        sliderDelta.Add(1f);
        sliderDelta.Add(1f);
        sliderDelta.Add(1f);
        sliderDelta.Add(0.8f);

        sliderSpeed.Add(1500);
        sliderSpeed.Add(1500);
        sliderSpeed.Add(1500);
        sliderSpeed.Add(1500);
        sliderSpeed.Add(2000);
        sliderSpeed.Add(2000);
        sliderSpeed.Add(2000);
        sliderSpeed.Add(1000);
    }
    void Start()
    {
        Reset();
    }
    /// <summary>
    /// Records the type and shows the game screen but builds no guns; SetChooseGuns does that.
    /// </summary>
    public void SetChoose(int ch)
    {
        choose = ch;
        GetComponent<ScreenController>().showScreen(Enums.ScreenState.GameScreen);
    }
    public void SetChooseGuns()
    {
        // Builds five variants of one type, with skin i from 1 to 5 sharing the type's stats. For
        // example, choose 2 loads Prefabs/gun2 with 13 bullets, mag force 200, slider delta 0.17
        // and slider speed 1500.
        for (int i = 1; i <= 5; i++)
        {
            GameObject g = Instantiate(Resources.Load<GameObject>("Prefabs/gun" + choose), Vector3.zero, Quaternion.identity);
            g.transform.SetParent(SFun.getChildGameObject(ScreenController.instance.gameMenu,"Content").transform);
            g.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            g.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            g.GetComponent<RectTransform>().localScale = Vector3.one;
            g.GetComponent<Gun>().SetSkin(choose, i, bulletsCount[choose - 1], magForces[choose - 1], sliderDelta[choose - 1], sliderSpeed[choose - 1]);
            allGuns.Add(g);
            g.transform.localPosition = new Vector3(g.transform.localPosition.x, g.transform.localPosition.y, 0);
        }
        gunsLayout.GetComponent<HorizontalScrollSnap_Guns>().enabled = true;
        currentGun = 1;
        SetGunStart();
        skinSelected.transform.position = targetSkinSelectedPos;

        // When the first gun's isSilencer() is false, the silencer button is disabled and made
        // fully transparent.
        if (!allGuns[currentGun - 1].GetComponent<Gun>().isSilencer())
        {
            silencerButton.GetComponent<Button>().enabled = false;
            silencerButton.GetComponent<Image>().color = SFun.HexToColor("ffffff00");
        }
        else
        {
            silencerButton.GetComponent<Button>().enabled = true;
            silencerButton.GetComponent<Image>().color = SFun.HexToColor("ffffffff");
        }

        // Creates a fresh 20-shell pool under shells for this type; Reset destroys everything
        // under shells, including any earlier pool.
        shellStack = new GOStack(shells, Resources.Load<GameObject>("Prefabs/shell" + choose), 20);

        SoundManager.instance.Play("weapon_draw", false, true);
    }
    public void SetGunStart()
    {
        gunsLayout.GetComponent<HorizontalScrollSnap_Guns>().SetGun(currentGun);
        allGuns[currentGun - 1].GetComponent<Gun>().ResetGun();
        // skinBtnSpriteM holds one pair per button, the even index normal and the odd index
        // highlighted. Here every button is set to normal and then the first is highlighted.
        for (int i = 0; i < skinNums.Length; i++)
        {
            skinNums[i].sprite = skinBtnSpriteM[i * 2];
        }
        skinNums[0].sprite = skinBtnSpriteM[1];
        silencerBtn.image.sprite = silencerBtnSprite[0];
        UpdateBullets();
    }
    public void ChangeType()
    {
        allGuns[currentGun-1].GetComponent<Gun>().ChangeType();
        // Flips between the two silencer sprites by comparing with the current one, so it relies
        // on SetGunStart having set index 0.
        silencerBtn.image.sprite = silencerBtn.image.sprite==silencerBtnSprite[0]? silencerBtnSprite[1] : silencerBtnSprite[0];
    }
    public void ReloadGun()
    {
        allGuns[currentGun - 1].GetComponent<Gun>().ReloadGun();
    }
    public void SetGun(int gun)
    {
        if (gun != currentGun)
        {
           lastGun = currentGun;
           // When the outgoing gun's isSilencer() is false, its ChangeType is called before
           // switching.
           if(!allGuns[currentGun-1].GetComponent<Gun>().isSilencer())
                allGuns[currentGun - 1].GetComponent<Gun>().ChangeType();
            currentGun = gun;
            SetGunStart();
            for (int i = 0; i < skinNums.Length; i++)
            {
                skinNums[i].sprite = skinBtnSpriteM[i * 2];
            }
            // Example: gun 3 highlights skinNums[2] with skinBtnSpriteM[5].
            skinNums[gun - 1].sprite = skinBtnSpriteM[(gun - 1) * 2+1];

            SoundManager.instance.Play("button_skin", false, true);
       }
        // This block runs even when gun equals currentGun, so re-selecting a locked gun shows the
        // popup again. Guns 2, 4 and 5 count as unlocked only when a key such as choose_3_gun_4 is
        // non-zero in PlayerPrefs; a missing key reads as 0.
        int[] lockedGuns = { 2, 4, 5 };
        allGuns[currentGun - 1].GetComponent<Gun>().HideLock();
        for (int i = 0; i < lockedGuns.Length; i++)
        {
            if(currentGun == lockedGuns[i])
                if (PlayerPrefs.GetInt("choose_" + choose + "_gun_" + currentGun)==0)
                {
                    allGuns[currentGun - 1].GetComponent<Gun>().ShowLock();
                    ScreenController.instance.ShowPopup();
                    // Stop, Rebind and Play restart PopupAnim from its start even if it was
                    // already playing.
                    ScreenController.instance.popup.GetComponent<Animator>().StopPlayback();
                    ScreenController.instance.popup.GetComponent<Animator>().Rebind();
                    ScreenController.instance.popup.GetComponent<Animator>().Play("PopupAnim");
                }
        }
    }
    public void UpdateBullets()
    {
        // allGuns is empty before SetChooseGuns and currentGun is 0 after Reset, so this skips
        // instead of indexing -1.
        if (allGuns.Count > 0 && currentGun > 0)
        {
            currentBullets.text = allGuns[currentGun - 1].GetComponent<Gun>().currentBullets.ToString();
            maxBullets.text = allGuns[currentGun - 1].GetComponent<Gun>().maxBullets.ToString();
        }
    }

    public void ShellShot(GameObject shellPos)
    {
        // Needs shellStack from SetChooseGuns. Get does not activate the shell, so position and
        // scale are set before SetActive(true).
        GameObject shell = shellStack.Get();
        shell.transform.position = shellPos.transform.position;
        shell.transform.localScale = Vector3.one;
        shell.SetActive(true);
        // With shellSpeed 400 the impulse is (-200, 600), throwing the shell up and to the left.
        shell.GetComponent<Rigidbody2D>().AddForce(new Vector2(-0.5f, 1.5f) * shellSpeed, ForceMode2D.Impulse);
        shell.GetComponent<Rigidbody2D>().AddTorque(360, ForceMode2D.Impulse);
        // A reused shell is added again on each shot, so the list can hold the same object several
        // times; Reset clears it.
        allShells.Add(shell);
    }
    void Update()
    {
        // Escape, which is also the Android back key, goes back one screen, or quits when the
        // start screen is showing.
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            if(!GetComponent<ScreenController>().startScreen.activeSelf)
            {
                GetComponent<ScreenController>().Back();
            }
            else
            {
                Application.Quit();
            }
        }
        CheckSelected();
    }
    private List<GameObject> allShells = new List<GameObject>();
    void FixedUpdate()
    {
        // Shells that fall below world y 0 are deactivated, which frees them for GOStack.Get to
        // reuse.
        for(int i=0;i<allShells.Count;i++)
        {
            if (allShells[i] != null)
            {
                if (allShells[i].transform.position.y < 0)
                {
                    allShells[i].SetActive(false);
                }
            }
        }
    }
    void CheckSelected()
    {
        // At selectSpeed 1000 the highlight moves up to 1000 units per second, about 16.7 units
        // per frame at 60 fps.
        skinSelected.transform.position = Vector3.MoveTowards(skinSelected.transform.position, targetSkinSelectedPos, Time.deltaTime * selectSpeed);
    }
    public void Reset()
    {
        // With currentGun at 0, UpdateBullets skips until SetChooseGuns sets it to 1.
        currentGun = 0;
        lastGun = currentGun;
        for (int i = 0; i < allGuns.Count; i++)
        {
            if (allGuns[i] != null)
            {
                Destroy(allGuns[i]);
            }
        }
        allGuns.Clear();

        for (int i = 0; i < allShells.Count; i++)
        {
            if (allShells[i] != null)
            {
                Destroy(allShells[i]);
            }
        }
        allShells.Clear();

        // Also destroys pooled shells that were never fired, which are children of shells but not
        // in allShells.
        foreach (Transform child in shells.transform)
            Destroy(child.gameObject);

        StopAllCoroutines();
        SoundManager.instance.StopAll();
        SoundManager.instance.ResetAll();
        // The scroller stays off until SetChooseGuns rebuilds the guns and enables it.
        gunsLayout.GetComponent<HorizontalScrollSnap_Guns>().enabled = false;
    }
}
