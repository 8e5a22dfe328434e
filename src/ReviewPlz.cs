/*
 * Each time the popup is enabled, it fills the review-request message and its two button labels.
 * Players below stage 100 get one set of Korean texts and players from stage 100 on get another.
 */
using UnityEngine;

public class ReviewPlz : MonoBehaviour {

    [SerializeField]
    private UILabel Label0;
    [SerializeField]
    private UILabel Label1;
    [SerializeField]
    private UILabel Label2;
    void OnEnable()
    {
        if (CSingleton<PlayerData>.Instance.Stage < 100)
        {
            Label0.text = "용사님의 리뷰가 게임 업데이트에 많은 도움을 줍니다! ^^";
            Label1.text = "응원하기";
            Label2.text = "싫은데?";
        }
        else
        {
            Label0.text = "용사님! \n리뷰를 남겨주시면 개발자에게 큰 힘이 되요! ^^";
            Label1.text = "에잇! 기분이다";
            Label2.text = "방금전에 적었다고!";           
        }
    }
}
