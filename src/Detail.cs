/*
 * Shows a profile window for one of forty characters, eight in each of the five job groups K, S,
 * A, W and D. Each public Xdetail_n method fills the six labels with fixed Korean text, activates
 * portrait n-1 of its group's array and opens the window through DetailWindowOn. DetailWindowOFF
 * closes the window and deactivates every portrait, so it must run between two profiles or the
 * earlier portrait stays visible. Every portrait array needs at least eight entries.
 */
using UnityEngine;

public class Detail : MonoBehaviour {

    /// <summary>
    /// Name, education, sex, age, job and introduction labels; every detail method overwrites all
    /// six.
    /// </summary>
    [SerializeField]
    private UILabel Name;

    [SerializeField]
    private UILabel Academic;

    [SerializeField]
    private UILabel Sex;

    [SerializeField]
    private UILabel Age;

    [SerializeField]
    private UILabel Job;

    [SerializeField]
    private UILabel Introduce;

    /// <summary>
    /// Profile panel, toggled by DetailWindowOn and DetailWindowOFF.
    /// </summary>
    [SerializeField]
    private GameObject Window;

    /// <summary>
    /// Kdetail_n activates KIMG[n-1], and the S, A, W and D methods do likewise with their own
    /// arrays.
    /// </summary>
    [SerializeField]
    private GameObject[] KIMG;
    [SerializeField]
    private GameObject[] SIMG;
    [SerializeField]
    private GameObject[] AIMG;
    [SerializeField]
    private GameObject[] WIMG;
    [SerializeField]
    private GameObject[] DIMG;

    /// <summary>
    /// Only opens the panel; callers set the portrait and labels in the same frame, so the order of
    /// these steps does not change what is shown.
    /// </summary>
    private void DetailWindowOn()
    {
        Window.SetActive(true);
    }

    /// <summary>
    /// Clears all five groups rather than tracking which profile was open, so it works whatever was
    /// shown before.
    /// </summary>
    public void DetailWindowOFF()
    {
        Window.SetActive(false);

        for (int i = 0; i < KIMG.Length; i++)
        {
            KIMG[i].SetActive(false);
        }
        for (int i = 0; i < SIMG.Length; i++)
        {
            SIMG[i].SetActive(false);
        }
        for (int i = 0; i < AIMG.Length; i++)
        {
            AIMG[i].SetActive(false);
        }
        for (int i = 0; i < WIMG.Length; i++)
        {
            WIMG[i].SetActive(false);
        }
        for (int i = 0; i < DIMG.Length; i++)
        {
            DIMG[i].SetActive(false);
        }
    }

    /// <summary>
    /// Writes the texts before opening the window, unlike the other methods, with the same visible
    /// result. It shows KIMG[0]: a 31-year-old male university graduate working as a designated
    /// driver. Introduction lines are joined with '\n', so each appears on its own line.
    /// </summary>
    public void Kdetail_1()
    {
        Name.text = "가렘";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "대리운전";
        Introduce.text = "최근 둘째가 테어나, 생활비가 만만치않아서" + '\n' + "야간 대리운전 기사를 하고있다." + '\n' + 
            "운전기사가 아닌, 나도 멋진 칼을든 기사가 되고싶다!";

        KIMG[0].SetActive(true);
        DetailWindowOn();
    }
    /// <summary>
    /// KIMG[1]: a 31-year-old male high-school graduate working as a costume mascot, with a
    /// three-line introduction.
    /// </summary>
    public void Kdetail_2()
    {
        DetailWindowOn();
        KIMG[1].SetActive(true);
        Name.text = "우르디";
        Academic.text = "고졸";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "인형탈알바";
        Introduce.text = "인형탈 알바 전문 직원이다." + '\n' + "최근 폭염으로인해 알바중 졸도를 해버렸다." + '\n' +
            "이렇게 졸도하느니, 멋진 용사가 되겠어!";
    }
    /// <summary>
    /// KIMG[2]: a 31-year-old male university graduate and parcel delivery driver, with two lines.
    /// </summary>
    public void Kdetail_3()
    {
        DetailWindowOn();
        KIMG[2].SetActive(true);
        Name.text = "올라프";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "택배기사";
        Introduce.text = "택배배달 한건에 얼마 남지도 않는데, 갑의 횡포가 너무한다." + '\n' +
            "기사의 연봉을 보고 주저없이 바로지원했다.";
    }
    /// <summary>
    /// KIMG[3]: a 31-year-old male recent university graduate, with three lines.
    /// </summary>
    public void Kdetail_4()
    {
        DetailWindowOn();
        KIMG[3].SetActive(true);
        Name.text = "트린다";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "졸업생";
        Introduce.text = "학교를졸업하고나니 어느덧 20대 후반이다." + '\n' + 
            "친구들은 대기업을 가기위해 스펙을 쌓고있지만" + '\n' +
            "난 실전에서 기술을 배우겠어!";
    }
    /// <summary>
    /// KIMG[4]: a 31-year-old male chicken shop owner educated abroad, with three lines.
    /// </summary>
    public void Kdetail_5()
    {
        DetailWindowOn();
        KIMG[4].SetActive(true);
        Name.text = "마스터리";
        Academic.text = "유학파";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "치킨집사장";
        Introduce.text = "치킨집 사장님! 우리가게가 생기자마자" + '\n' +
            " 반경 1kM내에 치킨집이 10곳이 생겼다." + '\n' +
            "더 이상 닭을 튀겨서는 노후를 준비 할 수 없다!";
    }
    /// <summary>
    /// KIMG[5]: a 31-year-old male student on leave, still enrolled, with two lines.
    /// </summary>
    public void Kdetail_6()
    {
        DetailWindowOn();
        KIMG[5].SetActive(true);
        Name.text = "다리우스";
        Academic.text = "대학교재학중";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "휴학생";
        Introduce.text = "복학준비중!하지만 대학교 학비는 집값이 되어있다." + '\n' +
            "등록금을 벌기위해서 최강의 기사가 되기로 결심한다!";
    }
    /// <summary>
    /// KIMG[6]: a 31-year-old male university graduate and former soccer player, with three lines.
    /// </summary>
    public void Kdetail_7()
    {
        DetailWindowOn();
        KIMG[6].SetActive(true);
        Name.text = "헤카림";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "축구선수";
        Introduce.text = "언론에 주목받는 유망주였으나," + '\n' +
            "무릎부상으로인해 다른 직업을 찾게되었다." + '\n' +
            "다시 도전해 보는거야!\t";
    }
    /// <summary>
    /// KIMG[7]: a 31-year-old male voice actor educated abroad, with a single-line introduction.
    /// </summary>
    public void Kdetail_8()
    {
        DetailWindowOn();
        KIMG[7].SetActive(true);
        Name.text = "레넥톤";
        Academic.text = "유학파";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "성우";
        Introduce.text = "목소리 하나만으로 그냥 합격되었다.";
    }
    /// <summary>
    /// SIMG[0]: a 36-year-old male university graduate and former bodyguard, with three lines.
    /// </summary>
    public void Sdetail_1()
    {
        DetailWindowOn();
        SIMG[0].SetActive(true);
        Name.text = "쉠";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "36세";
        Job.text = "경호원";
        Introduce.text = "대통령경호원을 했었지만," + '\n' + 
            "최근인사평가에서 퇴직처리가 되었다." + '\n' +
            "내나이가어때서?";
    }
    /// <summary>
    /// SIMG[1]: a 29-year-old male late-night food delivery rider, with three lines.
    /// </summary>
    public void Sdetail_2()
    {
        DetailWindowOn();
        SIMG[1].SetActive(true);
        Name.text = "사코";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "29세";
        Job.text = "배달부";
        Introduce.text = "야식배달 전문 직원이다." + '\n' + "모든 음식을 초스피드로 배달하는 그는 최고의 라이더이다!" + '\n' +
            "하지만,오토바이없는 그는 굼벵이다...";
    }
    /// <summary>
    /// SIMG[2]: a 32-year-old male loan company worker educated abroad, with three lines.
    /// </summary>
    public void Sdetail_3()
    {
        DetailWindowOn();
        SIMG[2].SetActive(true);
        Name.text = "아쓰오";
        Academic.text = "유학파";
        Sex.text = "남";
        Age.text = "32세";
        Job.text = "대부업체";
        Introduce.text = "'살려는 드릴께' 빌린돈을 제때제때 갚아야지!" + '\n' + 
            "피도눈물도 없는 대부업체직원이다." + '\n' +
            "서울시 '중구'쪽에 살고있다.";
    }
    /// <summary>
    /// SIMG[3]: a 34-year-old male violent-crimes detective with a graduate degree, with three
    /// lines.
    /// </summary>
    public void Sdetail_4()
    {
        DetailWindowOn();
        SIMG[3].SetActive(true);
        Name.text = "케닌";
        Academic.text = "대학원졸업";
        Sex.text = "남";
        Age.text = "34세";
        Job.text = "강력계형사";
        Introduce.text = "각종 강력범죄는 내가 소탕한다!" + '\n' +
            "내가 죄짓고 살지말라고 그랬지?" + '\n' +
            "아트박스 사장이랑 친분이 있다.";
    }
    /// <summary>
    /// SIMG[4]: a 28-year-old male errand service worker educated abroad, with three lines.
    /// </summary>
    public void Sdetail_5()
    {
        DetailWindowOn();
        SIMG[4].SetActive(true);
        Name.text = "렌가";
        Academic.text = "유학파";
        Sex.text = "남";
        Age.text = "28세";
        Job.text = "심부름센터직원";
        Introduce.text = "심부름요? 우리가 전문이지요~!" + '\n' + 
            "심부름센터직원! 조용하게 알아보겠습니다." + '\n' +
            "언제든지 불러만 주세요.";
    }
    /// <summary>
    /// SIMG[5]: a 31-year-old male former sprinter, with three lines.
    /// </summary>
    public void Sdetail_6()
    {
        DetailWindowOn();
        SIMG[5].SetActive(true);
        Name.text = "록턴";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "육상선수";
        Introduce.text = "전 육상 국가대표이다." + '\n' +
            "엄청나게 빠르지만그는 단거리 선수이다." + '\n' +
            "빠르지만, 금방지친다…";
    }
    /// <summary>
    /// SIMG[6]: a 32-year-old male bodyguard, the same job text as SIMG[0], with three lines.
    /// </summary>
    public void Sdetail_7()
    {
        DetailWindowOn();
        SIMG[6].SetActive(true);
        Name.text = "제드";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "32세";
        Job.text = "경호원";
        Introduce.text = "본인이 창업하기위해서 큰돈이 필요하다." + '\n' +
            "던전사냥을 통해서 창업을 꿈꾸고있다." + '\n' +
            "칼을 잘 다루기때문에 암살자로 지원했다.";
    }
    /// <summary>
    /// SIMG[7]: a 31-year-old male computer seller, with two lines.
    /// </summary>
    public void Sdetail_8()
    {
        DetailWindowOn();
        SIMG[7].SetActive(true);
        Name.text = "탈론";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "용산컴퓨터판매";
        Introduce.text = "자신의 매장고객에게 암살을 당할지경이다." + '\n' +
            "더 이상 이렇게 살수는 없다!";
    }
    /// <summary>
    /// AIMG[0]: a 24-year-old female high-school graduate working as a secretary, with three lines.
    /// </summary>
    public void Adetail_1()
    {
        DetailWindowOn();
        AIMG[0].SetActive(true);
        Name.text = "애시";
        Academic.text = "고졸";
        Sex.text = "여";
        Age.text = "24세";
        Job.text = "비서";
        Introduce.text = "꼼꼼한 그녀는 모든일을 완벽하게 처리한다." + '\n' +
            " 하지만, 말이 통하지않는다." + '\n' +
            "그녀의 고향은 우크라이나….";
    }
    /// <summary>
    /// AIMG[1]: a 21-year-old female convenience store part-timer; here the education label reads
    /// as a student on leave.
    /// </summary>
    public void Adetail_2()
    {
        DetailWindowOn();
        AIMG[1].SetActive(true);
        Name.text = "카이틀린";
        Academic.text = "휴학생";
        Sex.text = "여";
        Age.text = "21세";
        Job.text = "편의점알바생";
        Introduce.text = "편의점 사장님이 시급을 올릴생각을 안한다." + '\n' +
            "잘먹고 잘살아라! 이 악덕업주야!" + '\n' +
            "궁수월급을 듣고 깜짝놀라 지원하게 되었다.";
    }
    /// <summary>
    /// AIMG[2]: a 28-year-old female announcer and university graduate, with two lines.
    /// </summary>
    public void Adetail_3()
    {
        DetailWindowOn();
        AIMG[2].SetActive(true);
        Name.text = "트리스타나";
        Academic.text = "대졸";
        Sex.text = "여";
        Age.text = "28세";
        Job.text = "아나운서";
        Introduce.text = "최근 기상캐스터를 하다가" + '\n' +
            "사장님에게 스카우트가 되었다.";
    }
    /// <summary>
    /// AIMG[3]: a 26-year-old female former flight attendant, with three lines.
    /// </summary>
    public void Adetail_4()
    {
        DetailWindowOn();
        AIMG[3].SetActive(true);
        Name.text = "징크스";
        Academic.text = "대졸";
        Sex.text = "여";
        Age.text = "26세";
        Job.text = "스튜어디스";
        Introduce.text = "세상에서 땅콩을 가장 싫어한다." + '\n' +
            "갑의 횡포가 너무심해서 최근 퇴직하였으며" + '\n' +
            "길거리 캐스팅이 되었다.";
    }
    /// <summary>
    /// AIMG[4]: a 22-year-old unemployed female high-school graduate, with three lines.
    /// </summary>
    public void Adetail_5()
    {
        DetailWindowOn();
        AIMG[4].SetActive(true);
        Name.text = "퀴인";
        Academic.text = "고졸";
        Sex.text = "여";
        Age.text = "22세";
        Job.text = "무직";
        Introduce.text = "사장님 친구'딸' 이다." + '\n' +
            "초특급 낙하산이다." + '\n' +
            "개념무, 경제관념무!";
    }
    /// <summary>
    /// AIMG[5]: a 32-year-old female archery athlete, with two lines.
    /// </summary>
    public void Adetail_6()
    {
        DetailWindowOn();
        AIMG[5].SetActive(true);
        Name.text = "미스포츈";
        Academic.text = "대졸";
        Sex.text = "여";
        Age.text = "32세";
        Job.text = "양궁선수";
        Introduce.text = "활쏘는게 세상에서 제일 쉬웠어요." + '\n' +
            "쏘기만 하면 백발백중!";
    }
    /// <summary>
    /// AIMG[6]: a 27-year-old female yoga instructor, with a single-line introduction.
    /// </summary>
    public void Adetail_7()
    {
        DetailWindowOn();
        AIMG[6].SetActive(true);
        Name.text = "시비르";
        Academic.text = "대졸";
        Sex.text = "여";
        Age.text = "27세";
        Job.text = "요가강사";
        Introduce.text = "활을 발로도 쏠정도로 엄청난 유연성을 가지고있다.";
    }
    /// <summary>
    /// AIMG[7]: a 32-year-old female large-company employee, with two lines.
    /// </summary>
    public void Adetail_8()
    {
        DetailWindowOn();
        AIMG[7].SetActive(true);
        Name.text = "베인";
        Academic.text = "대졸";
        Sex.text = "여";
        Age.text = "32세";
        Job.text = "대기업직원";
        Introduce.text = "회사정치에 더 이상 다닐수가없다." + '\n' + 
            "자연을 벗삼아 새로운 삶을 찾아 떠난다!";
    }
    /// <summary>
    /// WIMG[0]: a 62-year-old male security guard who finished middle school, with two lines.
    /// </summary>
    public void Wdetail_1()
    {
        DetailWindowOn();
        WIMG[0].SetActive(true);
        Name.text = "질리연";
        Academic.text = "중졸";
        Sex.text = "남";
        Age.text = "62세";
        Job.text = "경비원";
        Introduce.text = "아파트 경비원으로 지내다가 퇴직처리가 되었다. " + '\n' +
            "그 까이꺼 대충대충 하다가 짤렸다.";
    }
    /// <summary>
    /// WIMG[1]: a 34-year-old male civil-service exam candidate, with two lines.
    /// </summary>
    public void Wdetail_2()
    {
        DetailWindowOn();
        WIMG[1].SetActive(true);
        Name.text = "긴드라";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "34세";
        Job.text = "공무원준비생";
        Introduce.text = "노량진에서 고시원 생활 어느덧 4년차" + '\n' +
            "연애못해본지도 4년차, 손에서 불이 나올것 같다.";
    }
    /// <summary>
    /// WIMG[2]: a 31-year-old male zookeeper and high-school graduate, with three lines.
    /// </summary>
    public void Wdetail_3()
    {
        DetailWindowOn();
        WIMG[2].SetActive(true);
        Name.text = "라이스";
        Academic.text = "고졸";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "동물사육사";
        Introduce.text = "악어 이빨닦어 주다가 손목이 날라갈뻔했다." + '\n' +
            "직접적인 공격은 무서워서 장거리 공격이 가능한" + '\n' +
            "마법사로 지원했다는 소문이 돌고 있다.";
    }
    /// <summary>
    /// WIMG[3]: a 31-year-old male magician, with a single-line introduction.
    /// </summary>
    public void Wdetail_4()
    {
        DetailWindowOn();
        WIMG[3].SetActive(true);
        Name.text = "스웨인";
        Academic.text = "고졸";
        Sex.text = "남";
        Age.text = "31세";
        Job.text = "마술사";
        Introduce.text = "마술사를 뽑는지 알고 잘못 지원했다.";
    }
    /// <summary>
    /// WIMG[4]: a 52-year-old male insurance planner, with three lines.
    /// </summary>
    public void Wdetail_5()
    {
        DetailWindowOn();
        WIMG[4].SetActive(true);
        Name.text = "카셔스";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "52세";
        Job.text = "보험설계사";
        Introduce.text = "친구, 지인, 친척, 까지 모두 보험들면서 " + '\n' + 
            "회사에 충성했더니 정리해고 되었다." + '\n' + 
            "사실 모두 나이롱 환자였다...";
    }
    /// <summary>
    /// WIMG[5]: a 29-year-old male gas station worker, with two lines.
    /// </summary>
    public void Wdetail_6()
    {
        DetailWindowOn();
        WIMG[5].SetActive(true);
        Name.text = "빅토르";
        Academic.text = "고졸";
        Sex.text = "남";
        Age.text = "29세";
        Job.text = "주유소직원";
        Introduce.text = "셀프주유소가 많이생겨서 주유소 알바일도 예전같지가 않다." + '\n' +
            "사실 휘발유차량에 경유를 넣어서 최근 주유소에서 쫓겨났다.";
    }
    /// <summary>
    /// WIMG[6]: a 45-year-old male plastic surgery clinic director, with a single-line
    /// introduction.
    /// </summary>
    public void Wdetail_7()
    {
        DetailWindowOn();
        WIMG[6].SetActive(true);
        Name.text = "카사딘";
        Academic.text = "대졸";
        Sex.text = "남";
        Age.text = "45세\t";
        Job.text = "성형외과원장";
        Introduce.text = "그를 만난사람은 Crtl + C, Ctrl + V 이다.그는 진정한 마법사이다.";

    }
    /// <summary>
    /// WIMG[7]: a 32-year-old male real estate agent, with two lines.
    /// </summary>
    public void Wdetail_8()
    {
        DetailWindowOn();
        WIMG[7].SetActive(true);
        Name.text = "모데카이저";
        Academic.text = "고졸";
        Sex.text = "남";
        Age.text = "32세";
        Job.text = "부동산중개업";
        Introduce.text = "마술을 입으로 쓴다. 그에 말 한마디면 떨어진 " + '\n' +
            "집값도 다시올라간다는 소문이 있다.";
    }
    /// <summary>
    /// DIMG[0]: a 24-year-old female kindergarten worker, with two lines.
    /// </summary>
    public void Ddetail_1()
    {
        DetailWindowOn();
        DIMG[0].SetActive(true);
        Name.text = "카르미";
        Academic.text = "대졸";
        Sex.text = "여";
        Age.text = "24세";
        Job.text = "유치원 ";
        Introduce.text = "아이들에게 천사같은 선생님이다." + '\n' +
            "하지만, 집에서는 악마같은 딸이다.";
    }
    /// <summary>
    /// DIMG[1]: a 26-year-old female fashion designer educated abroad, with a single-line
    /// introduction.
    /// </summary>
    public void Ddetail_2()
    {
        DetailWindowOn();
        DIMG[1].SetActive(true);
        Name.text = "잔냐";
        Academic.text = "유학파";
        Sex.text = "여";
        Age.text = "26세";
        Job.text = "패션디자이너 ";
        Introduce.text = "힐러의 복장이 예쁘다는 소문을 듣고 지원했다.";
    }
    /// <summary>
    /// DIMG[2]: a 39-year-old female former call center worker, with three lines.
    /// </summary>
    public void Ddetail_3()
    {
        DetailWindowOn();
        DIMG[2].SetActive(true);
        Name.text = "럭스";
        Academic.text = "대졸";
        Sex.text = "여";
        Age.text = "39세";
        Job.text = "콜센터 직원 ";
        Introduce.text = "고객에게 욕을 하다가 회사에서 해고되었다!" + '\n' +
            "힐러를 지원한 이유는 욕을 하기 위해서다" + '\n' +
            "그래야지 용사들이 긴장해서 일을 잘할수 있단다…(?)";
    }
    /// <summary>
    /// DIMG[3]: a 33-year-old female homemaker educated abroad, with two lines.
    /// </summary>
    public void Ddetail_4()
    {
        DetailWindowOn();
        DIMG[3].SetActive(true);
        Name.text = "소냐";
        Academic.text = "유학파";
        Sex.text = "여";
        Age.text = "33세";
        Job.text = "전업주부";
        Introduce.text = "남편없는 시간에 주부도박단에 가입했다가 빛이 생겨버렸다." + '\n' +
            "빛청산을 위해서 힐러에 도전한다.";
    }
    /// <summary>
    /// DIMG[4]: a 27-year-old female nursing assistant, with three lines.
    /// </summary>
    public void Ddetail_5()
    {
        DetailWindowOn();
        DIMG[4].SetActive(true);
        Name.text = "소라카";
        Academic.text = "대졸";
        Sex.text = "여";
        Age.text = "27세";
        Job.text = "간호조무사";
        Introduce.text = "여러분의 아픈곳을 치유 해드립니다." + '\n' +
            "주사 한대 맞을래요?" + '\n' +
            "사실 그녀는 혈관을 찾지못한다…";
    }
    /// <summary>
    /// DIMG[5]: a 24-year-old female aspiring comedian, with two lines.
    /// </summary>
    public void Ddetail_6()
    {
        DetailWindowOn();
        DIMG[5].SetActive(true);
        Name.text = "모르가나";
        Academic.text = "대졸";
        Sex.text = "여";
        Age.text = "24세";
        Job.text = "개그맨 지망생";
        Introduce.text = "개그맨 지망생인 그녀는 모든 사람들에게 웃음을 주고 싶어 한다." + '\n' +
            "하지만 전혀 웃기지 않는다.";
    }
    /// <summary>
    /// DIMG[6]: a 26-year-old female video editor, with two lines.
    /// </summary>
    public void Ddetail_7()
    {
        DetailWindowOn();
        DIMG[6].SetActive(true);
        Name.text = "자이라";
        Academic.text = "대졸";
        Sex.text = "여";
        Age.text = "26세";
        Job.text = "영상편집";
        Introduce.text = "너무많은 야근에 지쳐있다." + '\n' +
            "칼퇴할수있다는 소문을 듣고 지원하게되었다.";
    }
    /// <summary>
    /// DIMG[7]: a 25-year-old female model, with two lines.
    /// </summary>
    public void Ddetail_8()
    {
        DetailWindowOn();
        DIMG[7].SetActive(true);
        Name.text = "룰루";
        Academic.text = "대졸";
        Sex.text = "여";
        Age.text = "25세";
        Job.text = "모델";
        Introduce.text = "모델일을 하였으나 최근 폭식으로 살이많이쪘다." + '\n' +
            "던전일을 통해 예전의 몸매를 찾고싶어한다.\t";
    }
}
