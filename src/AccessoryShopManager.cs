/*
 * Runs an accessory shop screen that offers up to five randomly picked accessories, drawn from 250
 * "set-piece" keys and bought with Honor. OnEnable builds the key list, starts two countdowns and
 * binds the list view. CheckDiaTimer ends a refresh period and regenerates the list.
 * OnClickChangeBtn and ChangeShopList let the player refresh the list, free when no period is
 * running and for 100 Dia otherwise. Purchases go through OnUpdateItem's popup chain, which
 * applies a discount, updates slot counts and owned data, then saves the shop list under
 * "AccShopData". List contents and flags live in the DataManager singleton, so they survive this
 * object being hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class AccessoryShopManager : MonoBehaviour
{
    /// <summary>
    /// Cells are filled through OnUpdateItem and counted from DataManager's m_AccessoryShopList.
    /// The handlers are bound in OnEnable and cleared in OnDisable.
    /// </summary>
    public CUIListView m_ListView;

    /// <summary>
    /// Filled by m_Timer.itemtimer on each frame of CheckDailyTimer. Index 2 is shown as hours, 0
    /// as minutes and 1 as seconds.
    /// </summary>
    private ObscuredInt[] m_TimeSplit;
    /// <summary>
    /// Result of itemtimer for the refresh countdown. Only indices 0 and 1 are displayed, as
    /// two-digit "00:00".
    /// </summary>
    private ObscuredInt[] m_ChangeTimeSplit;

    /// <summary>
    /// Six labels for the daily countdown, each showing one decimal digit, tens before ones.
    /// </summary>
    public UILabel m_Hour1;
    public UILabel m_Hour2;
    public UILabel m_Minute1;
    public UILabel m_Minute2;
    public UILabel m_Second1;
    public UILabel m_Second2;

    /// <summary>
    /// Only one of these two is visible at a time: the free-refresh object while
    /// AccessoryShopChangeFlag is false, the Dia-refresh object while it is true (see
    /// SetActiveObject).
    /// </summary>
    public GameObject m_FreeObj;
    public GameObject m_DiaObj;

    /// <summary>
    /// Shows the remaining refresh countdown.
    /// </summary>
    public UILabel m_DiaCntLabel;
    /// <summary>
    /// Confirmation panel for the paid refresh. Its buttons call OnClickPopupYesBtn and
    /// OnClickPopupNoBtn.
    /// </summary>
    public GameObject m_ChangePopup;

    private ItemTimer m_Timer = new ItemTimer();

    /// <summary>
    /// Compared with the owned count before a refresh. It matches the 50 sets × 5 pieces of keys
    /// built in OnEnable.
    /// </summary>
    private ObscuredInt TOTAL_ACC_CNT = 250; // 전체 악세사리 개수
    private ObscuredInt USER_ACC_CNT = 0; // 보유중인 악세사리 개수

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    private static AccessoryShopManager m_Instance = null;
    public static AccessoryShopManager Instance => m_Instance;

    /// <summary>
    /// Seconds left in the daily countdown, reduced by unscaled frame time.
    /// </summary>
    private ObscuredFloat m_DailyTime = 0;

    /// <summary>
    /// Callback passed to Show and invoked after each completed purchase.
    /// </summary>
    private System.Action m_Action;

    /// <summary>
    /// Handle kept so ChangeShopList can stop the running refresh countdown before starting a new
    /// one.
    /// </summary>
    private Coroutine m_DiaTimer;

    private void Awake ()
    {
        if ( m_Instance == null )
        {
            m_Instance = this;
        }

        // The paid-refresh panel starts closed.
        m_ChangePopup.SetActive ( false );

        // Keeps the shop across scene loads. The shop then starts hidden until Show activates it.
        DontDestroyOnLoad ( this );
        Hide ();
    }

    private void OnEnable ()
    {
        // Cached owned count. It is refreshed after each purchase and checked in ChangeShopList.
        USER_ACC_CNT = ( ObscuredInt )GameDataManager.GetUserAccessoryData ().Count;

        if ( CSingleton<DataManager>.Instance.m_HavingAccessoryList.Count > 0 )
            CSingleton<DataManager>.Instance.m_HavingAccessoryList.Clear ();

        // Builds all 250 keys in "set-piece" form, from "1-1" to "50-5". The list is cleared
        // first, so repeated enables do not duplicate keys.
        for ( ObscuredInt setIndex = 0; setIndex < 50; setIndex++ )
        {
            for ( ObscuredInt accIndex = 0; accIndex < 5; accIndex++ )
            {
                string accessoryKey = CSingleton<StringManager>.Instance.Concat ( ( setIndex + 1 ).ToString (), "-", ( accIndex + 1 ).ToString () );
                CSingleton<DataManager>.Instance.m_HavingAccessoryList.Add ( accessoryKey );
            }
        }

        // Called after the full key list exists, so it works on all 250 candidates.
        GameDataManager.RemoveHaveAccessory ();

        StartCoroutine ( CheckDailyTimer () );

        // Shows the free or Dia button from the stored flag before the countdown can change it.
        SetActiveObject ();
        m_DiaTimer = StartCoroutine ( CheckDiaTimer () );

        m_ListView.OnUpdateItem += OnUpdateItem;
        // The count is read on demand from DataManager, so clearing or refilling that list shows
        // up after m_ListView.Reset.
        m_ListView.OnGetItemCount += () => CSingleton<DataManager>.Instance.m_AccessoryShopList.Count;
        // Init runs last, after both delegates are bound.
        m_ListView.Init ();
    }

    private void OnDisable ()
    {
        // Assigning null drops every handler, including those added by OnEnable.
        m_ListView.OnUpdateItem = null;
        m_ListView.OnGetItemCount = null;

        StopCoroutine ( CheckDailyTimer () );
        StopCoroutine ( CheckDiaTimer () );
    }

    private IEnumerator CheckDailyTimer ()
    {
        // The countdown starts from DataManager's value. If that value is already negative, the
        // loop is skipped and server time is requested at once.
        m_DailyTime = CSingleton<DataManager>.Instance.GetTournamentOpenTime ();

        while ( m_DailyTime >= 0 )
        {
            m_TimeSplit = m_Timer.itemtimer ( m_DailyTime );

            // Example: if itemtimer gives [5, 9, 13], the labels read 1 3, 0 5, 0 9.
            m_Hour1.text = ( m_TimeSplit[2] / 10 ).ToString ();
            m_Hour2.text = ( m_TimeSplit[2] % 10 ).ToString ();
            m_Minute1.text = ( m_TimeSplit[0] / 10 ).ToString ();
            m_Minute2.text = ( m_TimeSplit[0] % 10 ).ToString ();
            m_Second1.text = ( m_TimeSplit[1] / 10 ).ToString ();
            m_Second2.text = ( m_TimeSplit[1] % 10 ).ToString ();

            // Unscaled delta keeps the countdown independent of Time.timeScale.
            m_DailyTime -= Time.unscaledDeltaTime;

            yield return null;
        }

        // Once the countdown passes zero, server time is fetched and the callback starts a new
        // coroutine with a fresh value. The current coroutine ends here.
        CSingleton<ServerSource>.Instance.GetTime ( () =>
        {
            m_DailyTime = CSingleton<DataManager>.Instance.GetTournamentOpenTime ();

            StopCoroutine ( CheckDailyTimer () );
            StartCoroutine ( CheckDailyTimer () );
        }, IdleGameManager.Instance.cpopup );
    }

    private IEnumerator CheckDiaTimer ()
    {
        // Remaining time is the stored end time minus server time. It is recomputed every frame
        // rather than accumulated, so it follows the server clock.
        ObscuredFloat dt = CSingleton<DataManager>.Instance.AccessoryShopChangeTimer - CSingleton<ServerSource>.Instance.GetCurrentTime ();

        while ( dt >= 0 )
        {
            m_ChangeTimeSplit = m_Timer.itemtimer ( dt );
            // Example: [7, 5] is shown as "07:05".
            m_DiaCntLabel.text = CSingleton<StringManager>.Instance.Concat ( string.Format ( "{0:D2}", m_ChangeTimeSplit[0] ), ":", string.Format ( "{0:D2}", m_ChangeTimeSplit[1] ) );

            dt = CSingleton<DataManager>.Instance.AccessoryShopChangeTimer - CSingleton<ServerSource>.Instance.GetCurrentTime ();

            yield return null;

            // Runs only after at least one frame of countdown. It clears the flag so that expiry
            // triggers the reset below exactly once.
            CSingleton<DataManager>.Instance.m_AccResetFlag = false;
        }

        // The flag keeps the reset from running again, e.g. when the coroutine starts with an end
        // time that has already passed.
        if ( !CSingleton<DataManager>.Instance.m_AccResetFlag )
        {
            // Ends the refresh period. An end time of 0 and a false flag bring back the free
            // button.
            CSingleton<DataManager>.Instance.AccessoryShopChangeTimer = 0;
            CSingleton<DataManager>.Instance.AccessoryShopChangeFlag = false;
            StopCoroutine ( CheckDiaTimer () );
            SetActiveObject ();
            // The new list is built in memory only and is not written to "AccShopData" here.
            ResetItemList ();
            CSingleton<DataManager>.Instance.m_AccResetFlag = true;
        }
    }


    private void SetActiveObject ()
    {
        m_FreeObj.SetActive ( CSingleton<DataManager>.Instance.AccessoryShopChangeFlag ? false : true );
        m_DiaObj.SetActive ( CSingleton<DataManager>.Instance.AccessoryShopChangeFlag ? true : false );
    }

    private void ResetItemList ()
    {
        if ( CSingleton<DataManager>.Instance.m_AccessoryShopList.Count > 0 )
            CSingleton<DataManager>.Instance.m_AccessoryShopList.Clear ();

        // The shuffle result replaces the list, so the first entries after it are a random pick.
        if ( CSingleton<DataManager>.Instance.m_HavingAccessoryList.Count > 0 )
            CSingleton<DataManager>.Instance.m_HavingAccessoryList = GameDataManager.ShuffleList ( CSingleton<DataManager>.Instance.m_HavingAccessoryList );

        ObscuredInt listCount = CSingleton<DataManager>.Instance.m_HavingAccessoryList.Count;

        // Caps the shop at five entries. Fewer remain if there are fewer candidates, and none if
        // the list is empty.
        if ( listCount > 5 )
            listCount = 5;

        for ( ObscuredInt i = 0; i < listCount; i++ )
        {
            ObscuredString hasAccObj = CSingleton<DataManager>.Instance.m_HavingAccessoryList[i];
            // Keys have the form "set-piece", so values[0] is the set number and values[1] the
            // accessory number. Every new entry starts unbought (BUY 0).
            string[] values = hasAccObj.ToString ().Split ( '-' );
            var shopData = new AccessoryShopStruct
            {
                SET_NO = CSingleton<StringManager>.Instance.StringToInteger ( values[0] ),
                ACC_NO = CSingleton<StringManager>.Instance.StringToInteger ( values[1] ),
                BUY = 0
            };
            CSingleton<DataManager>.Instance.m_AccessoryShopList.Add ( shopData );
        }
    }

    /// <summary>
    /// Binds one cell to its shop entry. The cell's click callback receives the entry (args) and
    /// its list position (index) and drives the whole purchase through nested popups.
    /// </summary>
    private void OnUpdateItem ( int idx, GameObject obj )
    {
        AccessoryShopCellManager cell = obj.GetComponent<AccessoryShopCellManager> ();
        cell.SetData ( CSingleton<DataManager>.Instance.m_AccessoryShopList, idx, ( args, index ) =>
        {
            if ( IdleGameManager.Instance.cpopup._isActive )
                IdleGameManager.Instance.cpopup.Hide ();

            // Blocks a second purchase while m_AccessoryBuyFlag is set. The shortage alert clears
            // it and the purchase path sets it.
            if ( CSingleton<DataManager>.Instance.m_AccessoryBuyFlag )
                return;

            IdleGameManager.Instance.cpopup.SetBtnLabel ( CSingleton<StringManager>.Instance.GetString ( "popup_btn_yes" ), CSingleton<StringManager>.Instance.GetString ( "popup_btn_no" ), string.Empty );
            IdleGameManager.Instance.cpopup.Init ( CPopup.TYPE.SELECT, CSingleton<StringManager>.Instance.GetString( "popup_title_alert" ), CSingleton<StringManager>.Instance.GetString ( "str_question_buy_accessary" ),
            () =>
            {
                ObscuredString accKey = string.Empty;

                // Maps accessory number 1–5 to the one-letter key used to look up ability 42 in
                // AccAbility. Any other number leaves the key empty.
                if ( ( ObscuredInt )args.ACC_NO == 1 )
                    accKey = "K";
                else if ( ( ObscuredInt )args.ACC_NO == 2 )
                    accKey = "S";
                else if ( ( ObscuredInt )args.ACC_NO == 3 )
                    accKey = "A";
                else if ( ( ObscuredInt )args.ACC_NO == 4 )
                    accKey = "W";
                else if ( ( ObscuredInt )args.ACC_NO == 5 )
                    accKey = "D";

                // Reduces the price by the ability fraction and truncates the discount: price 1000
                // with ability 0.15 gives 1000 − 150 = 850. This reduced price is both compared
                // and later deducted.
                args.PRICE = ( ObscuredInt )( args.PRICE - ( int )( args.PRICE * CSingleton<AccAbility>.Instance.Get_Ability ( accKey, 42 ) ) );

                // Not enough Honor: an alert is shown, and its close handlers clear the buy flag
                // so buying works again.
                if ( CSingleton<PlayerData>.Instance.Honor < args.PRICE )
                {
                    if ( IdleGameManager.Instance.cpopup._isActive )
                        IdleGameManager.Instance.cpopup.Hide ();

                    IdleGameManager.Instance.cpopup.SetBtnLabel ( string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString ( "Popup_CONFIRM" ) );
                    IdleGameManager.Instance.cpopup.Init( CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString ( "popup_title_alert" ), CSingleton<StringManager>.Instance.GetString ( "str_shortage_honor" ), null, null,
                    () =>
                    {
                        IdleGameManager.Instance.cpopup.Hide ();
                        CSingleton<DataManager>.Instance.m_AccessoryBuyFlag = false;
                    },
                    () =>
                    {
                        IdleGameManager.Instance.cpopup.Hide ();
                        CSingleton<DataManager>.Instance.m_AccessoryBuyFlag = false;
                    } );
                }
                else
                {
                    // Set before any data changes, to block a second purchase.
                    CSingleton<DataManager>.Instance.m_AccessoryBuyFlag = true;

                    if ( IdleGameManager.Instance.cpopup._isActive )
                        IdleGameManager.Instance.cpopup.Hide ();

                    // Finds the slot whose 1-based position equals ACC_NO; only that slot is
                    // checked.
                    for ( ObscuredInt i = 0; i < CSingleton<DataManager>.Instance.m_AccessorySlotList.Count; i++ )
                    {
                        if ( ( ObscuredInt )args.ACC_NO == i + 1 )
                        {
                            // If the player already owns as many pieces of this type as the slot
                            // count, the slot count grows by one.
                            if ( GameDataManager.GetUserAccessoryDataByType ( i + 1 ).Count >= CSingleton<DataManager>.Instance.m_AccessorySlotList[i] )
                            {
                                CSingleton<DataManager>.Instance.m_AccessorySlotList[i]++;

                                ObscuredString accSlotKey = string.Empty;

                                for ( ObscuredInt j = 0; j < CSingleton<DataManager>.Instance.m_AccessorySlotList.Count; j++ )
                                {
                                    // Joins all slot counts with "_", e.g. [3, 2, 4, 1, 2] becomes
                                    // "3_2_4_1_2", and saves them under "AccSlotData".
                                    accSlotKey = CSingleton<StringManager>.Instance.Concat ( accSlotKey, CSingleton<DataManager>.Instance.m_AccessorySlotList[j].ToString () );

                                    if ( j < CSingleton<DataManager>.Instance.m_AccessorySlotList.Count - 1 )
                                        accSlotKey = CSingleton<StringManager>.Instance.Concat ( accSlotKey, "_" );
                                }
                                ObscuredPrefs.SetString ( "AccSlotData", accSlotKey );
                            }

                            CSingleton<DataManager>.Instance.m_AccessoryBuyFlag = true;
                            // Type 1 means a single piece. It becomes 3, with the set name, when
                            // the set is complete.
                            ObscuredInt acc_type = 1;
                            ObscuredString acc_name = CSingleton<StringManager>.Instance.Concat ( args.NAME, " ", args.PARTS );
                            ObscuredString acc_type_text = CSingleton<StringManager>.Instance.Concat ( args.SET_NO.ToString (), "_", args.ACC_NO.ToString () );
                            Dictionary<string, int> user_acc_getdic = new Dictionary<string, int> ();
                            user_acc_getdic.Add ( "set_no", args.SET_NO );
                            user_acc_getdic.Add ( "acc_no", args.ACC_NO );
                            user_acc_getdic.Add ( "lv", 1 );
                            // Owned data is added before the effect plays, so the set check below
                            // already counts this piece.
                            GameDataManager.AddUserAccessory ( user_acc_getdic, true );

                            List<Int32> acc_set = GameDataManager.GetAccessorySet ( args.SET_NO );
                            // Five pieces mean the set is now complete, so the effect names the
                            // set instead of the piece.
                            if ( acc_set.Count >= 5 )
                            {
                                acc_type = 3;
                                acc_name = CSingleton<StringManager>.Instance.Concat ( args.NAME, " ", CSingleton<StringManager>.Instance.GetString ( "str_label_set" ) );
                                acc_type_text = args.SET_NO.ToString ();
                            }

                            // The remaining steps run in the effect's callback, after the effect
                            // plays.
                            IdleGameManager.Instance.GetEffect.GetComponent<GetEffect>().AboutAccessory ( () =>
                            {
                                // The entry is copied out, changed and written back, so the change
                                // is stored even if the element is a value type.
                                AccessoryShopStruct temp = CSingleton<DataManager>.Instance.m_AccessoryShopList[index];
                                temp.BUY = 1;
                                CSingleton<DataManager>.Instance.m_AccessoryShopList[index] = temp;

                                // 구매 악세사리 소유 악세사리에서 삭제
                                var accessoryKey = CSingleton<StringManager>.Instance.Concat ( temp.SET_NO.ToString (), "-", temp.ACC_NO.ToString () );
                                // The key is rebuilt in the same "set-piece" form used in
                                // OnEnable, so Remove can match it.
                                CSingleton<DataManager>.Instance.m_HavingAccessoryList.Remove ( accessoryKey );

                                ObscuredString writeData = string.Empty;
                                // 상점 악세사리 리스트 저장
                                for ( ObscuredInt tryCnt = 0; tryCnt < CSingleton<DataManager>.Instance.m_AccessoryShopList.Count; tryCnt++ )
                                {
                                    // Each entry is saved as "set_acc_buy", with entries joined by
                                    // commas, e.g. "3_2_0,7_5_1".
                                    writeData = CSingleton<StringManager>.Instance.Concat ( writeData, CSingleton<DataManager>.Instance.m_AccessoryShopList[tryCnt].SET_NO.ToString (), "_", CSingleton<DataManager>.Instance.m_AccessoryShopList[tryCnt].ACC_NO.ToString (), "_", CSingleton<DataManager>.Instance.m_AccessoryShopList[tryCnt].BUY.ToString () );

                                    if ( tryCnt < CSingleton<DataManager>.Instance.m_AccessoryShopList.Count - 1 )
                                        writeData = CSingleton<StringManager>.Instance.Concat ( writeData, "," );
                                }
                                ObscuredPrefs.SetString ( "AccShopData", writeData );

                                // Redraws the cells so the bought entry shows its new state.
                                m_ListView.Reset ();

                                // Honor is deducted only at this point, using the discounted
                                // price.
                                CSingleton<PlayerData>.Instance.Honor -= args.PRICE;

                                USER_ACC_CNT = ( ObscuredInt )GameDataManager.GetUserAccessoryData ().Count;

                                if ( null != m_Action )
                                    m_Action ();
                            }, acc_type, acc_type_text, acc_name );
                        }
                    }
                }
            },
            () =>
            {
                IdleGameManager.Instance.cpopup.Hide ();
            }, null,
            () =>
            {
                IdleGameManager.Instance.cpopup.Hide ();
            } );
        } );
    }

    /// <summary>
    /// When everything is owned, shows an alert instead of refreshing. While a refresh period runs,
    /// it opens the paid panel; otherwise it asks to confirm a free refresh.
    /// </summary>
    public void OnClickChangeBtn ()
    {
        // The owned count is read fresh here, while ChangeShopList uses the cached USER_ACC_CNT.
        if ( GameDataManager.GetUserAccessoryData ().Count >= TOTAL_ACC_CNT )
        {
            IdleGameManager.Instance.cpopup.SetBtnLabel ( string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString ( "Popup_CONFIRM" ) );
            IdleGameManager.Instance.cpopup.Init ( CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString ( "popup_title_alert" ), CSingleton<StringManager>.Instance.GetString ( "str_accessory_shop_change" ), null, null,
            () =>
            {
                if ( IdleGameManager.Instance.cpopup._isActive )
                    IdleGameManager.Instance.cpopup.Hide ();
            },
            () =>
            {
                if ( IdleGameManager.Instance.cpopup._isActive )
                    IdleGameManager.Instance.cpopup.Hide ();
            } );
        }
        else
        {
            if ( CSingleton<DataManager>.Instance.AccessoryShopChangeFlag )
            {
                m_ChangePopup.SetActive ( true );
            }
            else
            {
                IdleGameManager.Instance.cpopup.SetBtnLabel ( CSingleton<StringManager>.Instance.GetString ( "popup_btn_yes" ), CSingleton<StringManager>.Instance.GetString ( "popup_btn_no" ), string.Empty );
                IdleGameManager.Instance.cpopup.Init ( CPopup.TYPE.SELECT, CSingleton<StringManager>.Instance.GetString ( "popup_title_alert" ), CSingleton<StringManager>.Instance.GetString ( "str_change_accessary_list" ),
                () =>
                {
                    ChangeShopList ( 1 );
                },
                () =>
                {
                    if ( IdleGameManager.Instance.cpopup._isActive )
                        IdleGameManager.Instance.cpopup.Hide ();
                }, null,
                () =>
                {
                    if ( IdleGameManager.Instance.cpopup._isActive )
                        IdleGameManager.Instance.cpopup.Hide ();
                } );
            }
        }
    }

    public void OnClickPopupYesBtn ()
    {
        m_ChangePopup.SetActive ( false );
        // Mode 2 is the paid refresh.
        ChangeShopList ( 2 );
    }

    public void OnClickPopupNoBtn ()
    {
        m_ChangePopup.SetActive ( false );
    }

    /// <summary>
    /// idx 1 is a free refresh; any other value is a paid one costing 100 Dia. The work shared by
    /// both is in act.
    /// </summary>
    private void ChangeShopList ( ObscuredInt idx )
    {
        if ( IdleGameManager.Instance.cpopup._isActive )
            IdleGameManager.Instance.cpopup.Hide ();
        // 일일/다이아
        System.Action act = ( () =>
        {
           // The list is regenerated before the owned-count check, so it changes in memory even
           // when the alert branch is taken.
           ResetItemList ();

           if ( USER_ACC_CNT < TOTAL_ACC_CNT )
           {
               m_ListView.Reset ();

               if ( idx > 1 )
               {
                   // Dia is deducted inside act, after the caller has checked Dia >= 100.
                   CSingleton<PlayerData>.Instance.SetDia ( -100 );
               }

               // Starts a refresh period: the Dia button is shown and the end time is set to
               // server time plus 3600, in the units CheckDiaTimer subtracts.
               CSingleton<DataManager>.Instance.AccessoryShopChangeFlag = true;
               m_FreeObj.SetActive ( false );
               m_DiaObj.SetActive ( true );

               CSingleton<DataManager>.Instance.AccessoryShopChangeTimer = ( ObscuredInt )CSingleton<ServerSource>.Instance.GetCurrentTime () + 3600;
               // Stops the previous countdown through its handle before starting a new one, so
               // only one updates the label.
               StopCoroutine ( m_DiaTimer );
               m_DiaTimer = StartCoroutine ( CheckDiaTimer () );

               ObscuredString writeData = string.Empty;
               // 상점 악세사리 리스트 저장
               for ( ObscuredInt tryCnt = 0; tryCnt < CSingleton<DataManager>.Instance.m_AccessoryShopList.Count; tryCnt++ )
               {
                   writeData = CSingleton<StringManager>.Instance.Concat ( writeData, CSingleton<DataManager>.Instance.m_AccessoryShopList[tryCnt].SET_NO.ToString (), "_", CSingleton<DataManager>.Instance.m_AccessoryShopList[tryCnt].ACC_NO.ToString (), "_", CSingleton<DataManager>.Instance.m_AccessoryShopList[tryCnt].BUY.ToString () );

                   if ( tryCnt < CSingleton<DataManager>.Instance.m_AccessoryShopList.Count - 1 )
                       writeData = CSingleton<StringManager>.Instance.Concat ( writeData, "," );
               }
               // Saves the new list in the same format used after a purchase.
               ObscuredPrefs.SetString ( "AccShopData", writeData );
           }
           else
           {
               IdleGameManager.Instance.cpopup.SetBtnLabel ( string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString ( "Popup_CONFIRM" ) );
               IdleGameManager.Instance.cpopup.Init ( CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString ( "popup_title_alert" ), CSingleton<StringManager>.Instance.GetString ( "str_accessory_shop_change" ), null, null,
               () =>
               {
                   if ( IdleGameManager.Instance.cpopup._isActive )
                       IdleGameManager.Instance.cpopup.Hide ();
               },
               () =>
               {
                   if ( IdleGameManager.Instance.cpopup._isActive )
                       IdleGameManager.Instance.cpopup.Hide ();
               } );
           }
       } );

        if ( idx == 1 )
        {
            act ();
        }
        else // 다이아몬드
        {
            // Needs at least 100 Dia; otherwise only an alert is shown and nothing changes.
            if ( CSingleton<PlayerData>.Instance.Dia >= 100 )
            {
                act ();

            }
            else
            {
                if ( IdleGameManager.Instance.cpopup._isActive )
                    IdleGameManager.Instance.cpopup.Hide ();
               
                IdleGameManager.Instance.cpopup.SetBtnLabel ( string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString ( "Popup_CONFIRM" ) );
                IdleGameManager.Instance.cpopup.Init ( CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString ( "popup_title_alert" ), CSingleton<StringManager>.Instance.GetString ( "str_dungeon_trialtop_dia_shortage" ), null, null,
                () =>
                {
                    IdleGameManager.Instance.cpopup.Hide ();
                },
                () =>
                {
                    IdleGameManager.Instance.cpopup.Hide ();
                } );
            }
        }
    }

    /// <summary>
    /// Activating the object runs OnEnable, which rebuilds the list view. A null act keeps the
    /// previous callback.
    /// </summary>
    public void Show(System.Action act)
    {
        gameObject.SetActive(true);

        if (act != null)
            m_Action = act;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
