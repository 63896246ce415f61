// Stand-ins for the paid vehicle package (RCC_Settings, RCC_Camera) and the ad service (ConsoliAds):
// they keep what the scripts set and print what they are asked; no ad is ever shown.
using System;

public class RCC_Settings
{
    public static RCC_Settings Instance { get; } = new();
    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}

public class RCC_Camera : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform playerCar;
}

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new();
    public void initialize(bool userConsent) => Console.WriteLine("ConsoliAds.initialize(" + userConsent + ")");
    public void ShowInterstitial(int sceneIndex) => Console.WriteLine("ConsoliAds.ShowInterstitial(" + sceneIndex + ")");
}
