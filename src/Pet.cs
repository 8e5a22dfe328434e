using UnityEngine;

// The heroes' pets on the main screen (IdleGameManager.m_Pet); their looks are set by IdleGameManager.SetPetSkins.
public class Pet : MonoBehaviour
{
}
