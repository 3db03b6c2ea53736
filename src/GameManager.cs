using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour
{
	// when set, PathManagerMy plays TestRoadIndex
	public bool TestLocal;
}
