/*
 * Grants purchased game goods and drives a web payment flow. BuyProductID posts product and app
 * details to a payment server and opens the URL it returns in a web view. ReceiveCredit later asks
 * the server which paid goods are still owed and feeds each one into ProcessPurchase.
 * ProcessPurchase fetches a receipt URL and, when that request finishes without error,
 * SuccessPurchase maps the product id to a reward category and amount. Every grant, including the
 * direct Purchase* calls, goes through ProvideItem, which waits for a cloud save and a
 * confirmation popup before running the category's reward.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class InAppPurchaser : MonoBehaviour {

    /// <summary>
    /// Set by Awake and read through Instance; it stays null until a component has awoken, and a
    /// later Awake replaces it.
    /// </summary>
    private static InAppPurchaser instance = null;

    /// <summary>
    /// Product ids that SuccessPurchase compares against goods_id values, so each must match the id
    /// the server reports exactly.
    /// </summary>
    private const string CASH_1 = "cash1";
    private const string CASH_2 = "cash2";
    private const string CASH_3 = "cash3";
    private const string CASH_4 = "cash4";
    private const string CASH_5 = "cash5";
    private const string CASH_6 = "cash6";

    private const string VIP_3 = "new_dia_armor";
    private const string VIP_4 = "new_dia_weapon";

    private const string HONOR_ARMOR = "new_honor_armor";
    private const string HONOR_WEAPON = "new_honor_weapon";

    private const string MONTH1 = "month1";
    private const string MONTH2 = "month2";

    private const string GROWUP = "growup";
    private const string GROWUP2 = "growup2";
    private const string GROWUP3 = "growup3";
    private const string GROWUP4 = "growup4";

    private const string AHONOR1 = "ahonor1";
    private const string AHONOR2 = "ahonor2";
    private const string AHONOR3 = "ahonor3";
    private const string AHONOR4 = "ahonor4";
    private const string AHONOR5 = "ahonor5";
    private const string AHONOR6 = "ahonor6";

    private const string PACKAGE_SHOP_ONCE_DIA = "package_shop_once_dia";
    private const string PACKAGE_SHOP_ONCE_HONOR = "package_shop_once_honor";
    private const string PACKAGE_SHOP_ONCE_ITEM = "package_shop_once_item";
    private const string PACKAGE_SHOP_EVENT_BUFF1 = "package_shop_event_buff1";
    private const string PACKAGE_SHOP_EVENT_BUFF2 = "package_shop_event_buff2";
    private const string PACKAGE_SHOP_EVENT_DOUBLE1 = "package_shop_event_double1";
    private const string PACKAGE_SHOP_EVENT_DOUBLE2 = "package_shop_event_double2";
    private const string PACKAGE_SHOP_EVENT_HAPPY1 = "package_shop_event_happy1";
    private const string PACKAGE_SHOP_EVENT_HAPPY2 = "package_shop_event_happy2";
    private const string PACKAGE_SHOP_ONCE_PACKAGE_LOW = "package_shop_once_package_low";
    private const string PACKAGE_SHOP_ONCE_PACKAGE_MIDDLE = "package_shop_once_package_middle";
    private const string PACKAGE_SHOP_ONCE_PACKAGE_HIGH = "package_shop_once_package_high";

    private const string PACKAGE_SHOP_ONCE_TOURNAMENT_LOW = "package_shop_once_tournament_low";
    private const string PACKAGE_SHOP_ONCE_TOURNAMENT_MIDDLE = "package_shop_once_tournament_middle";
    private const string PACKAGE_SHOP_ONCE_TOURNAMENT_HIGH = "package_shop_once_tournament_high";

    static CNetworkManager.Callback dele;
    static Dictionary<string, int> dicAmount = null;

    /// <summary>
    /// ProcessPurchase clears this and sets it again as soon as the receipt coroutine has been
    /// started, before any response arrives.
    /// </summary>
    public ObscuredBool PurchaseOver = false;
    public static InAppPurchaser Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Direct grants with no server check; each passes the same category and amount as the matching
    /// cash case in SuccessPurchase, and category 1 sends the amount through SendPost_Dia.
    /// </summary>
    public void Purchase1000()
    {
        ProvideItem(1, 150);
    }
    public void Purchase4900()
    {
        ProvideItem(1, 900);
    }
    public void Purchase9900()
    {
        ProvideItem(1, 1950);
    }
    public void Purchase29000()
    {
        ProvideItem(1, 6300);
    }
    public void Purchase49000()
    {
        ProvideItem(1, 11250);
    }
    public void Purchase99000()
    {
        ProvideItem(1, 24000);
    }

    /// <summary>
    /// Category 8 uses the third argument as the closet slot (1 here, 2 in the next method) and
    /// passes the second argument on as the value.
    /// </summary>
    public void PurchaseVip19900()
    {
        ProvideItem(8, 4990,1);
    }
    public void PurchaseVip29900()
    {
        ProvideItem(8, 6990,2);
    }

    /// <summary>
    /// Always grants 670 in category 3, whereas SuccessPurchase picks 670 or 520 from player state.
    /// </summary>
    public void PurchaseMonth1()
    {
        ProvideItem(3, 670);
    }
    public void PurchaseMonth2()
    {
        ProvideItem(2, 3600);
    }

    /// <summary>
    /// In category 4 the value only picks which grow pack to unlock; it is not an amount.
    /// </summary>
    public void PurchaseGrowUP()
    {
        ProvideItem(4, 1);
    }
    public void PurchaseGrowUP2()
    {
        ProvideItem(4, 2);
    }
    public void PurchaseGrowUP3()
    {
        ProvideItem(4, 3);
    }
    public void PurchaseGrowUP4()
    {
        ProvideItem(4, 4);
    }

    /// <summary>
    /// Locks the shop entry before granting category 9 with closet slot 1; the weapon version uses
    /// slot 2.
    /// </summary>
    public void PurchaseHonorArmor()
    {
        Shop.Instance.Lock_Honor_Armor();
        ProvideItem(9, 490,1);
    }
    public void PurchaseHonorWeapon()
    {
        Shop.Instance.Lock_Honor_Weapon();
        ProvideItem(9, 690,2);
    }

    /// <summary>
    /// Category 6 sends the value as an honor amount through SendPost_Honor.
    /// </summary>
    public void PurchaseHonor1000()
    {
        ProvideItem(6, 20);
    }
    public void PurchaseHonor4900()
    {
        ProvideItem(6, 120);
    }
    public void PurchaseHonor9900()
    {
        ProvideItem(6, 260);
    }
    public void PurchaseHonor29000()
    {
        ProvideItem(6, 840);
    }
    public void PurchaseHonor49000()
    {
        ProvideItem(6, 1500);
    }
    public void PurchaseHonor99000()
    {
        ProvideItem(6, 3200);
    }

    /// <summary>
    /// Category 10 passes 1, 2 or 3 to SendPost_OncePackageItem to choose the package.
    /// </summary>
    public void PurchaseOnPackageDia()
    {
        ProvideItem(10, 1);
    }

    public void PurchaseOnPackageHonor()
    {
        ProvideItem(10, 2);
    }

    public void PurchaseOnPackageItem()
    {
        ProvideItem(10, 3);
    }
    
    /// <summary>
    /// Category 14 passes both the category number and the tier 1 to 3.
    /// </summary>
    public void PurchaseOnEventPackageLow()
    {
        ProvideItem(14, 1);
    }

    public void PurchaseOnEventPackageMiddle()
    {
        ProvideItem(14, 2);
    }

    public void PurchaseOnEventPackageHigh()
    {
        ProvideItem(14, 3);
    }

    /// <summary>
    /// Compares the tier code through StringManager: LT gives tier 1, MT gives tier 2, and any
    /// other value, including an unknown code, gives tier 3.
    /// </summary>
    public void PurchaseOnTournamentPackage(ObscuredString type)
    {
        if (CSingleton<StringManager>.Instance.Compare(type, "LT") == true)
        {
            ProvideItem(15, 1);
        }
        else if (CSingleton<StringManager>.Instance.Compare(type, "MT") == true)
        {
            ProvideItem(15, 2);
        }
        else
        {
            ProvideItem(15, 3);
        }
    }

    #region PaymentWall
    /**
       * @brief 결제를 시도한다.
       * 
       * 이 함수가 실행되면 웹뷰를 띄우고 결제를 진행한다.
       * 
       * @param productId 구매하고자 하는 상품의 productId
       */
    /// <param name="productId"> 구매하고자 하는 상품의 productId </param>
    public void BuyProductID(string productId)
    {
        ObscuredString uid = PlayerData.Instance.id;                    // string
        ObscuredString widget = "pw_1";                                 // string
        // The second element that PurchaseSKU returns for this product is sent as the amount, so
        // that lookup must yield at least two entries.
        ObscuredString amount = DataManager.Instance.PurchaseSKU(productId)[1].ToString();            // int형태의 문자열
        ObscuredString currencyCode = "KRW";                            // string
        ObscuredString name = productId;                                // string
        ObscuredString type = "fixed";                                  // string
        ObscuredString ag_external_id = productId;                      // string
        ObscuredString http_x_package_name = GetPackageName();          // string
        // The signature is the hex MD5 of the package name, built by MD5 below.
        ObscuredString http_x_app_signature = MD5(http_x_package_name);// string
        ObscuredString http_x_version_name = GetVersionName();          // string
        ObscuredInt http_x_version_code = GetVersionCode();             // int형태의 문자열
        // Both time fields come from the same server-time call.
        ObscuredInt http_x_last_update_time = ServerSource.Instance.GetCurrentTime(); // Int32 형태의 C# 시간
        ObscuredInt http_x_install_time = ServerSource.Instance.GetCurrentTime();     // Int32 형태의 C# 시간
        ObscuredString http_x_download_link = "http://shop.example";    // string
        ObscuredString X_App_Name = Application.productName;           // string
        ObscuredString X_Download_Link = "http://shop.example";         // string
        string url = "http://shop.example/payment/request_purchase.php";

        WWWForm form = new WWWForm();

        // 기타 파라미터
        form.AddField("ag_external_id", ag_external_id);
        form.AddField("ag_name", name);
        form.AddField("ag_type", type);
        form.AddField("amount", amount);
        form.AddField("currencyCode", currencyCode);
        form.AddField("http_x_package_name", http_x_package_name);
        form.AddField("http_x_app_signature", http_x_app_signature);
        form.AddField("http_x_version_name", http_x_version_name);
        form.AddField("http_x_version_code", http_x_version_code.ToString());
        form.AddField("http_x_last_update_time", http_x_last_update_time.ToString());
        form.AddField("http_x_install_time", http_x_install_time.ToString());
        form.AddField("http_x_download_link", http_x_download_link);
            
        // 앱 구분을 위한 파라미터
        form.AddField("X_App_Name", X_App_Name);
        form.AddField("X_Download_Link", X_Download_Link);

        // 결제 구분을 위한 파라미터
        form.AddField("widget", widget);
        form.AddField("uid", uid);

        // 구매할 제품의 id를 보내준다.
        CSingleton<CNetworkManager>.Instance.POST(url, form, delegate(WWW www)
        {
            // The web view opens only when the POST returned without error; on failure nothing
            // further happens in this callback.
            if (null != www && null == www.error)
            {
                // 여기엔 JSON형태로 웹의 응답 결과가 나온다.
                JSONNode responseJSON = JSON.Parse(www.text);

                // The url field of the JSON response is the page handed to the web view.
                ObscuredString url_parameter = responseJSON["url"].Value;
                WebviewObj.Instance.StartWebView(url_parameter);
            }
        }, IdleGameManager.Instance.cpopup, true, true);
    }

    /**
     * @brief 입력한 문자열을 MD5 해시 문자열로 변환해준다.
     * 
     * 구매 요청시 http_x_app_signature 값으로 Package Name을 MD5로 변환한 값을 보낸다.
     * @param strToEncrypt 변환할 문자열
     * @return 변환된 문자열
     */
    ObscuredString MD5(ObscuredString strToEncrypt)
    {
        // 문자열로 변환할 UTF8 형태의 문자열
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();

        // UTF8로 변환할 바이트 배열 생성
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // MD5 호출
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        // MD5 always yields 16 bytes.
        byte[] hashBytes = md5.ComputeHash(bytes);

        // 계산된 해시값을 다시 문자열로 변환
        ObscuredString hashString = string.Empty;
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits; for example 10 converts to a and is
            // padded to 0a, while 255 gives ff.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        // Sixteen bytes give 32 digits, so this pad changes the result only if the loop produced
        // fewer.
        return hashString.ToString().PadLeft(32, '0');
    }

    /**
     * @brief Version Code를 받아온다.
     * 
     * @return Version Code
     */
    ObscuredInt GetVersionCode()
    {
        // Reads the version code through the Java API: UnityPlayer's current activity, its
        // PackageManager, and the PackageInfo for the activity's own package with flags 0.
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        string packageName = currentActivity.Call<string>("getPackageName");

        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
        int versionCode = packageInfo.Get<int>("versionCode");

        return versionCode;
    }

    /**
     * @brief Version Name을 받아온다.
     * 
     * @return Version Name
     */
    ObscuredString GetVersionName()
    {
        // Same lookup chain as GetVersionCode, reading versionName instead.
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        string packageName = currentActivity.Call<string>("getPackageName");

        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
        string versionName = packageInfo.Get<string>("versionName");

        return versionName;
    }

    /**
     * @brief Package Name을 받아온다.
     * 
     * @return Package Name
     */
    ObscuredString GetPackageName()
    {
        // The result is the current activity's package name, as returned by getPackageName.
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        string packageName = currentActivity.Call<string>("getPackageName");

        return packageName;
    }

    /**
     * @brief 결제를 시도했지만 서버에서 처리를 못해 coin을 지급해주지 못한 상품을 지급해준다.
     */
    public void ReceiveCredit()
    {
        WWWForm form = new WWWForm();
        // Only the player id is posted; the response lists the goods to hand out.
        form.AddField("uid", PlayerData.Instance.id);

        WWW www = new WWW("http://shop.example/payment/receive_credit.php", form);

        // The request is already under way once WWW is constructed; the coroutine only waits for
        // it to finish.
        StartCoroutine(Receive(www));
    }

    private IEnumerator Receive(WWW www)
    {
        // Resumes after the request completes, whether it succeeded or failed.
        yield return www;

        // 서버에서 정상적으로 응답을 받아왔으면
        if (null != www && null == www.error)
        {
            JSONNode node = JSON.Parse(www.text);

            // Entries in goods_list are processed in order, each with its goods_id and unique_ref;
            // an empty list grants nothing.
            for (int i = 0; i < node["goods_list"].Count; i++)
            {
                ObscuredString id = node["goods_list"][i]["goods_id"].Value;
                ObscuredString ref_id = node["goods_list"][i]["unique_ref"].Value;
                // Each call starts its own receipt coroutine, so several grants can be pending at
                // the same time.
                this.ProcessPurchase(id, ref_id);
            }
        }
    }
    #endregion

    #region ProcessPurchase
    /**
     * @brief Coin을 지급해줄 수 있는지 서버에 요청하고 확인하는 function.
     * 
     * 결제에 성공했으나 지급되지않은 Coin이 있는지 서버에 확인해보고 있으면 지급한다.
     * @param goods_id         구매할 제품의 id
     * @param unique_ref       결제한 transaction의 unique_ref
     */
    /// <param name="goods_id">결제한 상품의 id</param>
    /// <param name="unique_ref">pay load에 실려온 unique_ref</param>
    public void ProcessPurchase(ObscuredString goods_id, ObscuredString unique_ref)
    {
        InAppPurchaser.instance.PurchaseOver = false;

        // 영수증(Receipt) 확인-
        WWWForm form = new WWWForm();
        form.AddField("id", PlayerData.Instance.id);
        form.AddField("store", "PaymenetWall");
        form.AddField("transactionID", goods_id);

        // Builds a GET query carrying the player id, the product id as item, and unique_ref as
        // transactionID.
        ObscuredString url = StringManager.Instance.Concat("http://shop.example/receipt_cloud_new.php?",
            "id=", PlayerData.Instance.id,
            "&item=", goods_id, 
            "&store="+"PaymentWall",
            "&transactionID=", unique_ref);

        WWW www = new WWW(url);
        // goods_id travels with the coroutine so the grant matches the product whose receipt was
        // requested.
        StartCoroutine(Purchase(www,goods_id));
        InAppPurchaser.instance.PurchaseOver = true;
    }

    /**
     * @brief 보유한 Coin을 지급해준다.
     * 
     * @param www    HTTP 요청에대한 응답
     */
    /// <param name="www">HTTP 요청에대한 응답</param>
    private IEnumerator Purchase(WWW www, ObscuredString str)
    {
        // The grant depends only on the request finishing without a transport error; the response
        // body is not read here.
        yield return www;

        // 서버에서 영수증 확인 응답을 정상적으로 받아왔을 때만 지급한다.
        if (null != www && null == www.error)
        {
            SuccessPurchase(str);
        }
    }

    private void SuccessPurchase(ObscuredString str)
    {
        // Switches on the string value of the obscured id; an id matching no case grants nothing.
        switch (str)
        {
            case CASH_1:
                ProvideItem(1, 150);
                break;
            case CASH_2:
                ProvideItem(1, 900);
                break;
            case CASH_3:
                ProvideItem(1, 1950);
                break;
            case CASH_4:
                ProvideItem(1, 6300);
                break;
            case CASH_5:
                ProvideItem(1, 11250);
                break;
            case CASH_6:
                ProvideItem(1, 24000);
                break;
            case VIP_3:
                ProvideItem(8, 4990,1);
                break;
            case VIP_4:
                ProvideItem(8, 6990,2);
                break;
            case HONOR_ARMOR:
                Shop.Instance.Lock_Honor_Armor();
                ProvideItem(9, 490,1);
                break;
            case HONOR_WEAPON:
                Shop.Instance.Lock_Honor_Weapon();
                ProvideItem(9, 690,2);
                break;
            case MONTH1:
                // The larger monthly amount applies once either flag is non-zero; for example,
                // with GetStage200 and ReBuy1 both 0 the player gets 520 instead of 670.
                if (PlayerData.Instance.GetStage200 != 0 || PlayerData.Instance.ReBuy1 != 0)
                {
                    ProvideItem(3, 670);
                }
                else
                {
                    ProvideItem(3, 520);
                }
                break;
            case MONTH2:
                // Same rule for the second month pack: 3600 when GetStage60 or ReBuy2 is non-zero,
                // otherwise 2600.
                if (PlayerData.Instance.GetStage60 != 0 || PlayerData.Instance.ReBuy2 != 0)
                {
                    ProvideItem(2, 3600);
                }
                else
                {
                    ProvideItem(2, 2600);
                }
                break;
            case GROWUP:
                ProvideItem(4, 1);
                break;
            case GROWUP2:
                ProvideItem(4, 2);
                break;
            case GROWUP3:
                ProvideItem(4, 3);
                break;
            case GROWUP4:
                ProvideItem(4, 4);
                break;
            case AHONOR1:
                ProvideItem(6, 20);
                break;
            case AHONOR2:
                ProvideItem(6, 120);
                break;
            case AHONOR3:
                ProvideItem(6, 260);
                break;
            case AHONOR4:
                ProvideItem(6, 840);
                break;
            case AHONOR5:
                ProvideItem(6, 1500);
                break;
            case AHONOR6:
                ProvideItem(6, 3200);
                break;
            case PACKAGE_SHOP_ONCE_DIA:
                ProvideItem(10, 1);
                break;
            case PACKAGE_SHOP_ONCE_HONOR:
                ProvideItem(10, 2);
                break;
            case PACKAGE_SHOP_ONCE_ITEM:
                ProvideItem(10, 3);
                break;
            case PACKAGE_SHOP_ONCE_PACKAGE_LOW:
                ProvideItem(14, 1);
                break;
            case PACKAGE_SHOP_ONCE_PACKAGE_MIDDLE:
                ProvideItem(14, 2);
                break;
            case PACKAGE_SHOP_ONCE_PACKAGE_HIGH:
                ProvideItem(14, 3);
                break;
            case PACKAGE_SHOP_ONCE_TOURNAMENT_LOW:
                ProvideItem(15, 1);
                break;
            case PACKAGE_SHOP_ONCE_TOURNAMENT_MIDDLE:
                ProvideItem(15, 2);
                break;
            case PACKAGE_SHOP_ONCE_TOURNAMENT_HIGH:
                ProvideItem(15, 3);
                break;
        }
    }
    #endregion

    #region Reward & Open PopUp
    /// <summary>
    /// Wraps the category's reward in OpenPopUp, so nothing is granted until the cloud save
    /// succeeds and the player dismisses the popup. idx picks the category; val is an amount for 1,
    /// 5, 6, 8 and 9 and a selector for 4, 10, 14 and 15; closet is read only by 8 and 9. Values
    /// with no branch, such as 7 or 11, only show the popup.
    /// </summary>
    private void ProvideItem(ObscuredInt idx, ObscuredInt val, int closet = 0)
    {
        OpenPopUp(() =>
        {
            if (idx == 1)   // Dia
            {
                IdleGameManager.Instance.SendPost_Dia(val);
            }
            else if (idx == 2)  // Month Pack_2
            {
                // Month packs ask the server for the daily reward state and pass the purchased and
                // remaining-date counts to ServerBrigde; its completion callback activates the
                // lock button and ends the pack event.
                IdleGameManager.Instance.ReceiveDailyReward(delegate (JSONNode args)
                {
                    ObscuredInt purchased_dia = args["purchased_dia"].AsInt;
                    ObscuredInt remained_dia_date = args["remained_dia_date"].AsInt;
                    ServerBrigde.Instance.MonthPack2(purchased_dia, remained_dia_date, () =>
                    {
                        ServerBrigde.Instance.BtnLock2.SetActive(true);
                        ServerBrigde.Instance.EvnetMonthPack2Over();
                    });
                });
            }
            else if (idx == 3)  // Month Pack_1
            {
                IdleGameManager.Instance.ReceiveDailyReward(delegate (JSONNode args)
                {
                    ObscuredInt purchased_honor = args["purchased_honor"].AsInt;
                    ObscuredInt remained_honor_date = args["remained_honor_date"].AsInt;
                    ServerBrigde.Instance.MonthPack1(purchased_honor, remained_honor_date, () =>
                    {
                        ServerBrigde.Instance.BtnLock1.SetActive(true);
                        ServerBrigde.Instance.EvnetMonthPack1Over();
                    });
                });
            }
            else if (idx == 4)  // Grow Pack
            {
                // When m_2or3 is 5, val is ignored and the loop grants ten stage rewards at once:
                // done 0 reads stage 3100 and done 9 reads stage 4000, in steps of 100.
                if (GrowUpPack23.Instance.m_2or3 == 5)
                {
                    for (ObscuredInt done = 0; done < 10; done += 1)
                    {
                        Growth dummy = GameDataManager.GetGrowPackAtStage(3000 + 100 * (done + 1));
                        // Each stage's diamonds go through SetDia, honor and powder are added
                        // directly, and the buff value is multiplied by 60 before Pack4.
                        PlayerData.Instance.SetDia(dummy.DIA);
                        PlayerData.Instance.Honor += dummy.HONOR;
                        PlayerData.Instance.MagicPowder += dummy.POWDER;
                        Item.Instance.Pack4((int)dummy.BUFF * 60);
                    }
                }
                else
                {
                    if (val == 1)
                    {
                        // ORs bits into the stored pack flags so bits already set are kept; 2044
                        // sets bits 2 through 10, while the other packs use 2047, bits 0 through
                        // 10.
                        PlayerData.Instance.GrowUpPack |= 2044;
                        // Check_State runs after the flags change so the pack UI reads the new
                        // bits.
                        GrowUpPack.Instance.Check_State();
                    }
                    else if (val == 2)
                    {
                        PlayerData.Instance.GrowUpPack2 |= 2047;
                        GrowUpPack23.Instance.Check_State();
                    }
                    else if (val == 3)
                    {
                        PlayerData.Instance.GrowUpPack3 |= 2047;
                        GrowUpPack23.Instance.Check_State();
                    }
                    else if (val == 4)
                    {
                        PlayerData.Instance.GrowUpPack4 |= 2047;
                        GrowUpPack23.Instance.Check_State();
                    }
                }
            }
            else if (idx == 5 || idx == 6)  // Honor
            {
                // Categories 5 and 6 share the honor path.
                IdleGameManager.Instance.SendPost_Honor(val);
            }
            else if (idx == 8)
            {
                // Closet packs pass type 1 for category 8 and type 2 for category 9, followed by
                // the slot and the value.
                IdleGameManager.Instance.SendPost_ClosetPack(1, closet, val);
            }
            else if (idx == 9)
            {
                IdleGameManager.Instance.SendPost_ClosetPack(2, closet, val);
            }
            else if (idx == 10) // sale package
            {
                IdleGameManager.Instance.SendPost_OncePackageItem(val);
            }
            else if (idx == 14) // new sale package
            {
                // Passes the category number itself along with the tier.
                IdleGameManager.Instance.SendPost_OncePackageNewItem(idx, val);
            }
            else if (idx == 15) // tournament package
            {
                // Tournament packs likewise pass category 15 and the tier chosen earlier.
                IdleGameManager.Instance.SendPost_OnceTournamentPackage(idx, val);
            }
        });
    }
    /// <summary>
    /// 구매했을때 표시되는 UI
    /// </summary>
    /// <param name="callback"> 구매하는 제품에 따른 콜백 </param>
    public void OpenPopUp(System.Action callback = null)
    {
        // The spinner stays up until the cloud save reports back; the popup and the reward follow
        // only on a true result.
        LoadingSpinManager.Instance.Show();
        CSingleton<GPGSManager>.Instance.SaveToCloud((ObscuredBool args) => {
            if (args)
            {
                LoadingSpinManager.Instance.Hide();
                // Sets the confirm button label before Init builds the popup.
                IdleGameManager.Instance.cpopup.SetBtnLabel(null, null, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));

                // Both the confirm and the close handler hide the popup and then run the reward
                // callback, so either way of dismissing it grants the reward.
                IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_shop_msg_buy_complete"), null, null, () =>
                {
                    IdleGameManager.Instance.cpopup.Hide();

                    if (callback != null)
                    {
                        callback();
                    }
                }, () =>
                {
                    IdleGameManager.Instance.cpopup.Hide();

                    if (callback != null)
                    {
                        callback();
                    }
                });
                // Sizes the popup after Init has filled it.
                IdleGameManager.Instance.cpopup.SetWidget(570, 380);
            }
        });
    }
    #endregion
}
