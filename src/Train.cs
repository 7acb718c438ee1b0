/*
 * Groups plain data holders for a train: scene references for the cabin controls and dials, and
 * serializable settings for engine speeds, stopping and braking values, plus the selected engine,
 * stop and brake indices and their audio sources.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Train
{
    public class Cabin
    {
        public GameObject cabin, emergencyStop, beep, speedArrow, tahoArrow, doors, lampDoor, lampStop, lampStation;
        public Slider speedSlider;
    }

    [System.Serializable]
    public class Engine
    {
        public float slowSpeedLimit, middleSpeedLimit, highSpeedLimit, slowSpeed, middleSpeed, highSpeed;
    }
    [System.Serializable]
    public class Stop
    {
        public float slowStop, middleStop, highStop;
    }
    [System.Serializable]
    public class Brake
    {
        public float emergencyStop;
    }

    [System.Serializable]
    public class Prefs
    {
        public int currentEngine, currentStop, currentBrake;

        public AudioSource currentBeep, currentRoad;
    }



}
