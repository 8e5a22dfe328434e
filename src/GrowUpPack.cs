/*
 * Drives a stage-gated growth reward pack whose progress is kept as bit flags in
 * PlayerData.GrowUpPack. Check_State finds the lowest set flag among 1 to 512, and once the stage
 * threshold for it is reached it stores a pending reward in m_Callback, m_RewardNumber and m_Bit.
 * Send_Reward consumes that pending reward by posting it, clearing the flag and rechecking, which
 * chains on through later thresholds already reached. FreeUse and Set_m_GrowUpPack adjust labels
 * and visibility from the same flags, with a value of exactly 1024 treated as the finished state.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GrowUpPack : MonoBehaviour
{
    #region SINGLETON
    private static GrowUpPack instance = null;

    public static GrowUpPack Instance { get { return instance; } }

    private void Awake()
    {
        instance = this;
    }
    #endregion

    public GameObject m_GrowUpPack;
    [SerializeField]
	private UILabel m_Label_Grow;

    /// <summary>
    /// Pending reward, filled by Check_State and consumed by Send_Reward; null means nothing can be
    /// claimed and a click opens the buy popup instead.
    /// </summary>
    private Action<int> m_Callback;
    private ObscuredInt m_RewardNumber;
    private ObscuredInt m_Bit;

    public UILabel m_Label_limite;
    public UILabel m_Label_title;

    public GameObject m_Lock;
    public GameObject m_Priview;
    public GameObject m_BuyPopup;
    public GameObject GrowUpWindow;
    public GameObject m_ReviewPopup;

    static Action<CodeStage.AntiCheat.ObscuredTypes.ObscuredString> aew;


    private void Start()
    {
        m_Label_title.text = CSingleton<StringManager>.Instance.GetString("str_growup_row_priview");
        Set_m_GrowUpPack();
        // FreeUse runs after Check_State so that, while flag 2 is clear, its unlock and price
        // label override what Check_State set.
        Check_State();


        FreeUse();
    }

    public void OpenPriview()
    {
        m_Priview.GetComponent<BuyPopup>().SetLabel(CSingleton<StringManager>.Instance.GetString("str_growup_row"), "2,600", "16,500", "22,500", "4시간", "333000", "33000", "* 1000" + CSingleton<StringManager>.Instance.GetString("str_can_not_buy")+ " *");
        m_Priview.SetActive(true);
    }

    public void Check_State() // 조건확인
    {
		ObscuredInt num = 0;
        ObscuredInt price = 100;
        ObscuredInt check = 101;


        // i walks the flags 1, 2, 4 up to 512 while check and price rise by 100 per step, so flag
        // 1 needs stage 101 and pays reward number 100, and flag 512 needs stage 1001 and pays
        // 1000. The loop stops at the lowest set flag, so rewards are taken strictly in order.
        for (ObscuredInt i = 1 ; i < 1024 ; i *= 2)
        {
            num = PlayerData.Instance.GrowUpPack & i;
            if (num == i )
            {
                // Example: GrowUpPack 6 skips flag 1 and stops at flag 2 with check 201; at stage
                // 201 or more it becomes claimable with reward number 200, otherwise the button
                // locks and shows 200 followed by the comment string.
                if (PlayerData.Instance.Stage >= check)
                {
                    m_Lock.SetActive(false);
                    m_Label_Grow.text = ((int)check - 1) + CSingleton<StringManager>.Instance.GetString("str_growup_btn_comment");    
                    
                            

                    m_Callback = Get_Reward;                    
                    m_RewardNumber = price;
                    m_Bit = i;

                    // The first two flags wait for a button press with the new icon shown; later
                    // flags are sent at once, without sound.
                    if (check == 101 || check == 201)
                    {                
                        MemoryPool.Instance.NewIconGrowUP(true);
                    }
                    else
                        Send_Reward(false);
                
                    break;
                }
                else
                {
                    m_Lock.SetActive(true);        
                    if (((int)check - 1) == 1100)
                    {
                        m_Label_Grow.text = CSingleton<StringManager>.Instance.GetString("str_growup_over");
                    }
                                
                    else
                        m_Label_Grow.text = ((int)check - 1) + CSingleton<StringManager>.Instance.GetString("str_growup_btn_comment");
                    break;
                }            
            }
            check += 100 ;
            price += 100 ;            
        }                   
    }
    private void Send_Reward(ObscuredBool sound)
    {
		if(sound)
			SoundGM.Instance.CallSound_2();

        if (m_Callback != null)
        {
            // The flag is copied first because Check_State below overwrites m_Bit with the next
            // pending flag.
            ObscuredInt bit = m_Bit;
            m_Callback((int)m_RewardNumber);

            // XOR clears the flag; it is set at this point because Check_State only stores a flag
            // it found set.
            PlayerData.Instance.GrowUpPack ^= m_Bit;      

            m_Callback = null;
     
            // Rechecking can pick the next flag and, for flags past 2, call Send_Reward again, so
            // several reached thresholds are sent from one click.
            Check_State();

            FreeUse();
            
            // The icon is hidden only when the claimed flag was 1 or 2 and no further reward
            // became pending.
            if ( (bit == 1 || bit == 2) && m_Callback == null )
            {
                MemoryPool.Instance.NewIconGrowUP(false);
            }
            else if (PlayerData.Instance.GrowUpPack == 0 || PlayerData.Instance.GrowUpPack == 1024)
            {
                Set_m_GrowUpPack();
            }
        }
        else
        {
            // With nothing pending, the click becomes a purchase request and opens the buy popup
            // at the 33000 price.
            m_BuyPopup.GetComponent<BuyPopup>().SetLabel(CSingleton<StringManager>.Instance.GetString("str_growup_row"), "2,600", "16,500", "22,500", "4시간", "330000", "33000" ,null);
            m_BuyPopup.SetActive(true);
        }
    }

    public void Btn_Click()
    {
        Send_Reward( true );
    }

    public void LastReward( Action callback )
    {
        // Only when exactly the finished flag remains is the end notice shown first; either of its
        // buttons, like the else branch, ends by running callback.
        if( PlayerData.Instance.GrowUpPack == 1024 )
        {
            IdleGameManager.Instance.cpopup.SetBtnLabel( null, null, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM") );
            IdleGameManager.Instance.cpopup.Init( CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_growup_end"),
            null, null,
            () =>
            {
                IdleGameManager.Instance.cpopup.Hide();
                callback();
            },
            () =>
            {
                IdleGameManager.Instance.cpopup.Hide();
                callback();
            } );
            IdleGameManager.Instance.cpopup.SetWidget( 570, 380 );
        }
        else
        {
            callback();    
        }
    }

    public void OnClickReview()
    {
        SoundGM.Instance.CallSound_2();
        CSingleton<LinkManager>.Instance.LinkToApp( (link) =>  { Application.OpenURL( link );} , IdleGameManager.Instance.cpopup  );
        m_ReviewPopup.SetActive( false );
    }
    public void Btn_BuyOK()
    {
        Shop.Instance.Btn_Buy_GrowUP();
    }

    private void FreeUse()
    {
        int num = PlayerData.Instance.GrowUpPack & 2; // 무료사용 가능 비트
        // When flag 2 is clear the button switches to the paid offer: limit text, pack title and,
        // unless flag 1024 is set, the unlocked 33000 price.
        if (num == 0) // 가능시 조건에 맞는 공짜 선물 출력
        {
            m_Label_limite.text = "1100" + CSingleton<StringManager>.Instance.GetString("str_can_not_buy"); // 최대1100 제한
            m_Label_title.text = CSingleton<StringManager>.Instance.GetString("str_growup_row");
            num = PlayerData.Instance.GrowUpPack & 1024; // 수령 모두 완료 비트
            if (num == 1024) // ,모든 선물 수령 완료했으면 최대 1100 라벨 삭제
            {
                m_Label_limite.gameObject.SetActive(false);
     
            }
            else
            {
                m_Lock.SetActive(false);
                m_Label_Grow.text = CSingleton<ConvertCashManager>.Instance.GetGlobalCash( CSingleton<StringManager>.Instance.StringToInteger("33000")); // 모든 선물 수령 안햇으면 33000 원 버튼 출력.
            }

            if (PlayerData.Instance.BestStage > 200) // 모든 조건 점프 했을시 
                m_Label_limite.gameObject.SetActive(false);
        }
    }

    private void Get_Reward(int num)
    {
        // The reward number is posted to the server, and Set_Label runs only once that post
        // completes.
        IdleGameManager.Instance.SendPost_GrowPack( num , () => { Set_Label(); });
    }

    private void Set_Label()
    {
        Action callback = () =>  // 순서 반대로 - > post 보낸후 라벨 변경 (post 완료되면 보상 팝업 끄는중)
                {
                    // Review prompts are rationed by the saved write_review value: below stage 200
                    // the popup shows once and stores 1, from 200 to 299 it shows once more and
                    // stores 2, and from 300 on it never shows.
                    if (PlayerData.Instance.Stage < 200)
                    {
                        if( ObscuredPrefs.GetInt( "write_review" ) < 1 )
                        {
                            ObscuredPrefs.SetInt( "write_review", 1 );
                            m_ReviewPopup.SetActive( true );
                        } 
                    }
                    else if( PlayerData.Instance.Stage < 300 )
                    {
                        if( ObscuredPrefs.GetInt( "write_review" ) < 2 )
                        {
                            ObscuredPrefs.SetInt( "write_review", 2 );
                            m_ReviewPopup.SetActive( true );
                        } 
                    }
                };

        IdleGameManager.Instance.cpopup.SetBtnLabel( null, null, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM") );
        IdleGameManager.Instance.cpopup.Init( CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_growup_reward_to_post"),
        null, null,
        () =>
        {
            IdleGameManager.Instance.cpopup.Hide();
            // Both popup buttons behave the same, so closing or confirming still runs LastReward
            // and then the review check.
            LastReward( () => callback() );
        },
        () =>
        {
            IdleGameManager.Instance.cpopup.Hide();
            LastReward( () => callback() );
        }
        );
    }

    public void Set_m_GrowUpPack()
    {
        // Visibility by tutorial step: below 13 always hidden; 13 to 15 hidden only when
        // GrowUpPack is exactly 1024; 16 and up hidden also when it is 0.
        if (PlayerData.Instance.NewTuto >= 13 && PlayerData.Instance.NewTuto < 16)
        {
            if (PlayerData.Instance.GrowUpPack == 1024)
                m_GrowUpPack.SetActive(false);
            else
                m_GrowUpPack.SetActive(true);
        }
        else if (PlayerData.Instance.NewTuto >= 16)
        {
            if (PlayerData.Instance.GrowUpPack == 0 || PlayerData.Instance.GrowUpPack == 1024)
            {
                m_GrowUpPack.SetActive(false);
                
            }
            else
            {
                m_GrowUpPack.SetActive(true);

            }
        }
        else
        {
            m_GrowUpPack.SetActive(false);
        }
    }
    public void Btn_GrowUpWindow()
    {
		SoundGM.Instance.CallSound_1();
		GrowUpPack23.Instance.Btn_GrowUpWindow();
    }

    public void Btn_CpopupOff()
    {
        IdleGameManager.Instance.cpopup.Hide();
    }
}
