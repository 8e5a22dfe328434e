/*
 * Switches the idle battle field between normal play and a tournament, and keeps the tournament
 * widgets in step with DataManager flags. Entrance resets the player's stats; Exeunt, after the
 * server confirms the exit, loads them from its reply; both then run ChangeState, which flips
 * m_PlayingTournament, rebuilds the field and calls SetObjectState. SetObjectState derives the
 * current phase, restarts the countdown coroutine and, for a nonzero type, requests the player's
 * rank. When the countdown passes the end time, the game is paused and the result screen for the
 * tournament type is shown.
 */
#define ENABLE_LOG

using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 토너먼트 관리
/// </summary>
public class TournamentManager : MonoBehaviour {

	#region SINGLETON
	private static TournamentManager instance = null;

    public static TournamentManager Instance { get { return instance; } }

    private void Awake()
    {
        instance = this;
    }
	#endregion

	[SerializeField]
	private GameObject m_TournamentStageBase;

	[SerializeField]
	private GameObject m_TournamentRankObj;
    [SerializeField]
    private UILabel m_TournamentRankLabel;

    [SerializeField]
    private UILabel m_TournamentRemainTime;

    [SerializeField]
    private UISprite m_TournamentObjSprite;

    private Coroutine m_Timer;

    private void Start()
    {
        CheckPlay();
    }

    /// <summary>
    /// 플레이 여부 체크 ( 초기 설정 )
    /// </summary>
    private void CheckPlay()
    {
        SetObjectState();
    }

    /// <summary>
    /// 토너먼트 중이냐 여부에 따른 오브젝트 세팅
    /// </summary>
    private void SetObjectState()
    {
        // Phases: playing sets both flags; time left but not playing sets isLastPlay only if the
        // player has already exited; no time left leaves both false.
        ObscuredBool isPlay = false; // Manager변수가 True + 토너먼트 남은시간
        ObscuredBool isLastPlay = false; // Manager 변수가 True + 토너먼트 남은시간 0
        if( DataManager.Instance.m_PlayingTournament ) // 토너먼트 중
        {
            isPlay = true;
            isLastPlay = true;
        }
        else if( DataManager.Instance.m_RemainTournamentTime > 0 ) // 토너먼트 끝
        {
            isPlay = false;
            if ( DataManager.Instance.m_ExitTournament ) // 보상받기
            {
                isLastPlay = true;
            }
            else // 참가신청
            {
                isLastPlay = false;
            }                
        }
        else // 토너먼트 시작전
        {
            isPlay = false;   
        }

        // 토너먼트에 들어가면서 배틀모드 변경
        if( isPlay )
        {
            SoundGM.Instance.CallBmgNormal();
            BGMove.Instance.BGChange();
        }

        // 토너먼트 종료 시간까지 타이머
        if ( m_Timer != null ) StopCoroutine( m_Timer );
        if ( isPlay )
        {
            // Both active phases run the countdown and show the rank as "-" until GetUserRank
            // answers.
            m_Timer = StartCoroutine( Timer() );

            SetTournamentRank( 0 );
        }
        else if( isLastPlay )
        {
            m_Timer = StartCoroutine( Timer() );

            SetTournamentRank( 0 );
        }

        // The score board shows only while playing, while the rank button also stays up after
        // exiting.
        m_TournamentStageBase.SetActive( isPlay ); // 점수 알림판
		m_TournamentRankObj.SetActive( isPlay || isLastPlay ); // 챔피언버튼

        // 토너먼트가 팀인지 1:1인지에 따라서 이미지 다르게 출력
        if( DataManager.Instance.m_TournamentType > 1 )
        {
            // Type values above 1 select the team variant throughout this class; 1 and below use
            // the single-player art and endpoints.
            m_TournamentObjSprite.spriteName = "continent_tournament";
        }
        else
        {
            m_TournamentObjSprite.spriteName = "single_tournament";
        }

        m_TournamentObjSprite.MakePixelPerfect();
		SpecialAttendManager.Instance.SetBtnState();

		// 토너먼트 오브젝트가 나올 경우 유저의 랭킹순위 가져오기
		if ( DataManager.Instance.m_TournamentType > 0 )
			GetUserRank();
    }

	/// <summary>
	/// 유저의 순위 가져오기
	/// </summary>
	public void GetUserRank( System.Action callback = null )
	{
		// The stage is sent only while playing. On a failed request neither the rank label nor
		// callback is touched, so a caller waiting on callback gets no call.
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("user_id", PlayerData.Instance.id);
        if( DataManager.Instance.m_PlayingTournament )
            wwwForm.AddField("stage", PlayerData.Instance.Stage);
		wwwForm.AddField("join_date", DataManager.Instance.m_TournamentJoinDate);

		ObscuredString rankUrl = "http://game-server.example/dungeon/personal_tournament/rank_tournament.php";
        if( DataManager.Instance.m_TournamentType > 1 )
        {
			rankUrl = "http://game-server.example/dungeon/team/rank/rank_tournament.php";
        }

		CNetworkManager.Instance.POST(rankUrl, wwwForm, (www) => {
			if(www != null && www.error == null)
			{
				var data = JSON.Parse(www.text);
				// rank_me.rank is parsed and displayed; a value of 0 or less shows as "-".
				ObscuredInt rank = StringManager.Instance.StringToInteger(data["rank_me"]["rank"].Value);
				SetTournamentRank( rank );

				// 토너먼트 보상 체크를 위한 콜백
				if( callback != null )
					callback();
			}
		}, IdleGameManager.Instance.cpopup);
	}
    
    /// <summary>
    /// START TOURNAMENT
    /// 토너먼트 시작
    /// </summary>
    public void Entrance()
    {
        // Stats are reset to their starting values before ChangeState(1) enters the tournament.
        InitStat( () => { StartCoroutine( ChangeState( 1 ) ); } );
    }

    public void Exeunt()
    {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("user_id", PlayerData.Instance.id);

        // A player who already exited skips the server and returns at once with the reward flag
        // set; otherwise the exit request must succeed with a non-negative res before stats are
        // loaded and the field is switched.
        if ( DataManager.Instance.m_ExitTournament ) 
        {
            DataManager.Instance.m_GetTournamentReward = true;

            StartCoroutine( ChangeState( 2 ) );
        }
        else
        {
            ObscuredString exitUrl = "http://game-server.example/dungeon/personal_tournament/exit_tournament.php";
            if( DataManager.Instance.m_TournamentType > 1 )
            {
                exitUrl = "http://game-server.example/dungeon/team/exit_tournament.php";
            }
            
            CNetworkManager.Instance.POST(exitUrl, wwwForm, (www) => {	
                if ( www != null && www.error == null)
                {
                    var data = JSON.Parse(www.text);	
                    ObscuredInt res = data["res"].AsInt;

                    // A negative res only logs; the exit flag, stats and field stay unchanged.
                    if ( res < 0 )
                    {
					CLogManager.Log(" Bug user ");
                    }
                    else
                    {
                        DataManager.Instance.m_ExitTournament = true;

					LoadStat( data, () => { StartCoroutine( ChangeState( 2 ) ); } );	
                    }	
                }	
            }, IdleGameManager.Instance.cpopup);
        }
    }

    private IEnumerator ChangeState( ObscuredInt idx )
    {
        LoadingSpinManager.Instance.Show();
        // Waits frame by frame until Enemy.EnemyLive is true; until then the spinner stays up and
        // nothing below runs.
        while (!Enemy.Instance.EnemyLive)
        {
            yield return null;
        }
        // The flag is set before SetObjectState later in this routine, which reads it to choose
        // the phase.
        DataManager.Instance.m_PlayingTournament = ( idx == 1 ) ? true : false;
        LoadingSpinManager.Instance.Hide();

        if( idx == 1 )
        {
            if( DataManager.Instance.m_TournamentType > 1 ) // 팀
            {
                TimeManager.Instance.SetTeamTournamentTime();
            }
            else // 1:1
            {
                TimeManager.Instance.SetPersonalTournamentTime();
            }   

            if( DungeonManager.Instance != null && DungeonManager.Instance.m_ActiveObj )
            {
                DungeonManager.Instance.ResetListView();
            }
        }

        // 필드 동기화
        Enemy.Instance.EnemyLive = false;
        // The field is halted and saved before the 2.5 second white screen; unlocking buttons and
        // rebuilding happen after it.
        Enemy.Instance.AllAttackStop();
        Enemy.Instance.Stop_Coroutine();
        Enemy.Instance.TeamWalk( false );
        Menu.Instance.DataSave();
        BGMove.Instance.MoveStop();
        MemoryPool.Instance.WhiteOn();

        yield return new WaitForSeconds(2.5f); // 화면 

        IdleGameManager.Instance.AllBtnLock( false );

        m_TournamentStageBase.SetActive( ( idx == 1 ) ? true : false );

        BGMove.Instance.BGChange();
        IdleGameManager.Instance.Label_StagePrint();
        SetObjectState();

        SoundGM.Instance.CallBmgNormal();

        // Enemies are removed and each hero is revived and reinitialised, with ALLOFF arguments
        // differing per hero: 2 for wizard, 1 for doctor, 0 for the rest.
        Enemy.Instance.EnemyDelete();
        Enemy.Instance.knight.Revival( false );
        Enemy.Instance.archer.Revival( false );
        Enemy.Instance.wizard.Revival( false );
        Enemy.Instance.assassin.Revival( false );
        Enemy.Instance.doctor.Revival( false );

        Enemy.Instance.TeamAttackStop();
        
        // 원거리 공격 스텟 초기화
        Enemy.Instance.knight.ALLOFF( 0 );
        Enemy.Instance.archer.ALLOFF( 0 );
        Enemy.Instance.wizard.ALLOFF( 2 );
        Enemy.Instance.assassin.ALLOFF( 0 );
        Enemy.Instance.doctor.ALLOFF( 1 );

        Enemy.Instance.EDataSetting();
        Enemy.Instance.knight.DataSetting();
        Enemy.Instance.assassin.DataSetting();
        Enemy.Instance.archer.DataSetting();
        Enemy.Instance.wizard.DataSetting();
        Enemy.Instance.doctor.DataSetting();

        // 몬스터 정리
        Enemy.Instance.Monsterselect( 1.7f );

        // Attacks restart only after a further 1.5 seconds, at least four seconds after the enemy
        // wait ended.
        yield return new WaitForSeconds(1.5f);
        Enemy.Instance.AllAttackStart();
    }

    private IEnumerator Timer()
    {
        // m_RemainTournamentTime is used as an end time: seconds left are it minus the server's
        // current time, recomputed every frame.
        ObscuredFloat dist = (float)( (int)DataManager.Instance.m_RemainTournamentTime - ServerSource.Instance.GetCurrentTime() );

        // The loop still runs when exactly 0 seconds remain and ends once the value goes negative.
        while( dist >= 0 )
        {
            ObscuredInt[] split = ( IdleGameManager.Instance.m_Timer.itemtimer( dist ) );

            // Split entries are shown in the order 2, 0, 1, each passed through SetZero with width
            // 2 and joined with colons.
            ObscuredString text = 
            StringManager.Instance.Concat(
                StringManager.Instance.SetZero( split[ 2 ], 2 ), ":",
                StringManager.Instance.SetZero( split[ 0 ], 2 ), ":", StringManager.Instance.SetZero( split[ 1 ], 2 )
            );

			m_TournamentRemainTime.text = (string)text;

            yield return null;

            dist = (float)( (int)DataManager.Instance.m_RemainTournamentTime - ServerSource.Instance.GetCurrentTime() );
        }

        dist = 0;
        // Game time is frozen before the result screen is shown.
        Time.timeScale = 0;

        if( DataManager.Instance.m_TournamentType > 1 )
        {
            IdleGameManager.Instance.ShowTournamentTeamResult();
        }
        else
        {
            IdleGameManager.Instance.ShowTournamentPersonalResult();  
        }
        
    }

    public void SetTournamentRank( ObscuredInt rank )
    {
        // Example: rank 5 reads "Ranking.5"; 0 or a negative rank is replaced by "-".
        ObscuredString txt = "Ranking";
        m_TournamentRankLabel.text = StringManager.Instance.Concat( txt, ".", rank.ToString() );
        
        if( rank <= 0 )
        {
            m_TournamentRankLabel.text = "-";
        }
    }

    public void OnClickRankButton()
    {
        // Unlike Timer, 0 seconds left already counts as finished here and opens the result screen
        // instead of the rank list.
        ObscuredFloat dist = (float)( (int)DataManager.Instance.m_RemainTournamentTime - ServerSource.Instance.GetCurrentTime() );
        
        if( dist > 0 ) // PLAYING
        {
            if( DataManager.Instance.m_TournamentType > 1 )
            {
                IdleGameManager.Instance.ShowTournamentTeamRankList();
            }
            else
            {
                IdleGameManager.Instance.ShowTournamentPersonalRankList();  
            }
        }
        else
        {
            if( DataManager.Instance.m_TournamentType > 1 )
            {
                IdleGameManager.Instance.ShowTournamentTeamResult();
            }
            else
            {
                IdleGameManager.Instance.ShowTournamentPersonalResult();  
            } 
        }
    }

    /// <summary>
    /// 토너먼트 진입시 바뀔 값 설정
    /// </summary>
    public void InitStat( System.Action action = null )
    {
        // The stage, InitStage and the five power levels become 1 and gold becomes 0; action then
        // runs synchronously.
        PlayerData.Instance.Stage = 1;
        PlayerData.Instance.InitStage = 1;
        PlayerData.Instance.KPower = 1;
        PlayerData.Instance.SPower = 1;
        PlayerData.Instance.APower = 1;
        PlayerData.Instance.WPower = 1;
        PlayerData.Instance.DPower = 1;
        PlayerData.Instance.Gold = 0;

        if( action != null )
            action();
    }

    public void LoadStat( JSONNode N, System.Action action = null )
    {
        // Restores stage, the five power levels and gold from the server reply; InitStage is left
        // as it is.
        PlayerData.Instance.Stage = N["stage"].AsInt;
        PlayerData.Instance.KPower = N["klv"].AsInt;
        PlayerData.Instance.SPower = N["slv"].AsInt;
        PlayerData.Instance.APower = N["alv"].AsInt;
        PlayerData.Instance.WPower = N["wlv"].AsInt;
        PlayerData.Instance.DPower = N["dlv"].AsInt;
        PlayerData.Instance.Gold = N["gold"].AsDouble;

        if( action != null )
            action();
    }

    public ObscuredString GetMedalPath( ObscuredInt rank )
    {
        ObscuredString path_name = string.Empty;
        // Ranks 1 to 3 map to medal sprite names; any other rank returns an empty string.
        switch( rank )
        {
            case 1:
            path_name = "Ranking_11_50";
            break;

            case 2:
            path_name = "Ranking_51_100";
            break;

            case 3:
            path_name = "Ranking_101_200";
            break;
        }

        return path_name;
    }
    
    public void SetLabelForDot( UILabel label, ObscuredString str )
    {
        ObscuredString txt = str;

        // The label's NGUI settings are loaded first so the fit offset is measured against this
        // label.
        label.UpdateNGUIText();
        ObscuredInt offset = ( NGUIText.CalculateOffsetToFit( txt ) ); 
        if( offset > 0 )
        {
            // Cuts offset plus 2 characters and appends "...": a 20-character string with offset 5
            // keeps 13 characters. The cut is clamped to the length, so the shortest result is
            // just "...". When the text already fits, the label is left unchanged.
            label.text = StringManager.Instance.Concat( ( txt.ToString().Substring( 0, txt.ToString().Length - Mathf.Clamp( (int)offset + 2, 0, txt.ToString().Length ) ) ), "..." );
        } 
    }
}
