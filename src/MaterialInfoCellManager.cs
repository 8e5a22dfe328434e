using UnityEngine;

// One "where to get it" step of the material info popup: its place, the way's picture and the step number.
public class MaterialInfoCellManager : MonoBehaviour
{
    public UISprite m_Image;
    public UILabel m_StepLabel;

    public void SetPosition(Vector2 pos)
    {
        transform.localPosition = pos;
    }

    public void SetImage(string condition)
    {
        m_Image.spriteName = condition;
        m_Image.MakePixelPerfect();
    }

    public void SetStep(int step)
    {
        m_StepLabel.text = step.ToString();
    }
}
