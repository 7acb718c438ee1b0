/*
 * Handles one gun skin. SetSkin stores the stats, finds the named parts and loads the sprite, so
 * it must run before Shoot, ReloadGun, Update or the lock and silencer calls, which all use those
 * parts. Shoot spends a bullet, pushes the slider back, and has MainController throw a shell and
 * refresh the bullet count. Update eases the slider home each frame. ReloadGun refills the gun and
 * may throw a copy of the magazine. The lock child blocks shooting, and the silencer child picks
 * which shot sound plays.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skin copy of a weapon. SetSkin finds its parts by name.
/// </summary>
public class Gun : MonoBehaviour
{
    public int currentBullets, maxBullets;

    private int magForce;
    private float sliderDelta, sliderSpeed;
    private GameObject shellPos, slider, mag, lockPart, silencer;
    private Vector3 sliderPos;

    public void SetSkin(int type, int skin, int bullets, int magForce, float sliderDelta, float sliderSpeed)
    {
        maxBullets = bullets;
        this.magForce = magForce;
        this.sliderDelta = sliderDelta;
        this.sliderSpeed = sliderSpeed;
        shellPos = SFun.getChildGameObject(gameObject, "shellPos");
        slider = SFun.getChildGameObject(gameObject, "slider");
        mag = SFun.getChildGameObject(gameObject, "mag");
        lockPart = SFun.getChildGameObject(gameObject, "lock");
        silencer = SFun.getChildGameObject(gameObject, "silencer");
        sliderPos = slider.transform.localPosition;
        GetComponent<Image>().sprite = Resources.Load<Sprite>("Skins/gun" + type + "_" + skin);
        ResetGun();
    }

    public void ResetGun()
    {
        currentBullets = maxBullets;
        slider.transform.localPosition = sliderPos;
    }

    public void Shoot()
    {
        // A locked gun does nothing at all, not even the empty sound, and keeps its bullets.
        if (lockPart.activeSelf)
            return;
        if (currentBullets == 0)
        {
            SoundManager.instance.Play("weapon_empty", false, true);
            return;
        }
        currentBullets--;
        SoundManager.instance.Play(isSilencer() ? "weapon_shot_silencer" : "weapon_shot", false, true);
        // The kick is sliderDelta times the slider's width from its rest position; with a width of
        // 200 and a sliderDelta of 0.1, the slider moves 20 units left.
        slider.transform.localPosition = sliderPos - new Vector3(sliderDelta * slider.GetComponent<RectTransform>().rect.width, 0, 0);
        MainController.instance.ShellShot(shellPos);
        MainController.instance.UpdateBullets();
    }

    void Update()
    {
        // The slider moves back by at most deltaTime × sliderSpeed per frame; at a speed of 1000
        // that is 20 units, so a 20-unit kick returns in one frame.
        slider.transform.localPosition = Vector3.MoveTowards(slider.transform.localPosition, sliderPos, Time.deltaTime * sliderSpeed);
    }

    public void ReloadGun()
    {
        // A magForce of zero or less throws no magazine. The thrown copy has no parent, gets a
        // downward impulse, and leaves the scene after one second.
        if (magForce > 0)
        {
            GameObject thrown = Instantiate(mag, mag.transform.position, Quaternion.identity);
            thrown.AddComponent<Rigidbody2D>().AddForce(new Vector2(0, -magForce), ForceMode2D.Impulse);
            Destroy(thrown, 1f);
        }
        ResetGun();
        SoundManager.instance.Play("weapon_reload", false, true);
        MainController.instance.UpdateBullets();
    }

    public bool isSilencer()
    {
        // Types built without a silencer child never report one, and ChangeType leaves them as
        // they are.
        return silencer != null && silencer.activeSelf;
    }

    public void ChangeType()
    {
        if (silencer != null)
            silencer.SetActive(!silencer.activeSelf);
    }

    public void ShowLock()
    {
        lockPart.SetActive(true);
    }

    public void HideLock()
    {
        lockPart.SetActive(false);
    }
}
