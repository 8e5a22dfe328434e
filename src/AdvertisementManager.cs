using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System;

public class AdvertisementManager : CSingleton<AdvertisementManager> {

    public void InitAds()
    {
        Together.TGSDK.PreloadAd();
    }

    public void ExecuteAdvertisement(Action<ObscuredBool> callback = null)
    {
        // Daily ("D") then weekly ("W") AD missions are updated before the availability check, so
        // both run ahead of the ad.
        GameDataManager.UpdateMission((ObscuredInt)(int)MISSIONTYPE.AD, (ObscuredString)"D", () =>
        {
            GameDataManager.UpdateMission((ObscuredInt)(int)MISSIONTYPE.AD, (ObscuredString)"W", () =>
            {
                ObscuredBool isSuccess = false;
                if (Together.TGSDK.CouldShowAd("YOUR_AD_SCENE_ID"))
                {
                    isSuccess = true;
                }

                // With no ad ready the callback receives false and no ad is shown.
                if (!isSuccess)
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
                else
                {
                    Yomob(() =>
                    {
                        IdleGameManager.Instance.CheckAdsBtnState();

                        // Reset runs only when AdsManager exists and its m_ActiveObj is set.
                        if (AdsManager.Instance != null && AdsManager.Instance.m_ActiveObj)
                        {
                            AdsManager.Instance.Reset();
                        }

                        if (callback != null)
                        {
                            callback(true);
                        }
                    });
                }

                // Preloads again after each attempt, whether or not an ad was available.
                InitAds();
            });
        });
    }

    void Yomob(Action callback = null)
    {
        RewardADS.Instance.ShowADS(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    public void ShowDiaAds(Action callback = null)
    {
        ExecuteAdvertisement((ObscuredBool args) =>
        {
            if (!args) return;
            Notice.Instance.honordiaOpen("D", 0, true, true, () =>
            {
                // The 600 s cooldown starts only once the notice's closing callback fires.
                CSingleton<TimeManager>.Instance.ExecuteAdCoroutine((ObscuredInt)(int)AdCoolType.DIA, (ObscuredFloat)600f);
                if (callback != null)
                {
                    callback();
                }
            });
        });
    }

    public void ShowHonorAds(Action callback = null)
    {
        ExecuteAdvertisement((ObscuredBool args) =>
        {
            if (!args) return;
            Notice.Instance.honordiaOpen("H", 0, true, true, () =>
            {
                // Honour ads cool down for 1200 s, twice the gem cooldown.
                CSingleton<TimeManager>.Instance.ExecuteAdCoroutine((ObscuredInt)(int)AdCoolType.HONOR, (ObscuredFloat)1200f);
                if (callback != null)
                {
                    callback();
                }
            });
        });
    }

    public void ShowItemAds(Action callback = null)
    {
        ExecuteAdvertisement((ObscuredBool args) =>
        {
            if (!args) return;
            // Boost lasts 600 s, doubled to 1200 s with a different message while the SPECIAL
            // event is current.
            ObscuredFloat duration = 600f;
            ObscuredString messageKey = "str_game_speed_1";
            if (CSingleton<DataManager>.Instance.GetCurrentEvent((ObscuredInt)(int)EventType.SPECIAL))
            {
                duration *= 2f;
                messageKey = "str_game_speed_5";
            }

            Item.Instance.PlusGameSpeed(duration, false);

            IdleGameManager.Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
            // Both popup handlers hide it and start the 1800 s item cooldown, so either button
            // ends the flow the same way.
            IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"),
                CSingleton<StringManager>.Instance.GetString(messageKey), null, null, () =>
                {
                    IdleGameManager.Instance.cpopup.Hide();
                    CSingleton<TimeManager>.Instance.ExecuteAdCoroutine((ObscuredInt)(int)AdCoolType.ITEM, (ObscuredFloat)1800f);
                    if (callback != null)
                    {
                        callback();
                    }
                }, () =>
                {
                    IdleGameManager.Instance.cpopup.Hide();
                    CSingleton<TimeManager>.Instance.ExecuteAdCoroutine((ObscuredInt)(int)AdCoolType.ITEM, (ObscuredFloat)1800f);
                    if (callback != null)
                    {
                        callback();
                    }
                });
        });
    }
}
