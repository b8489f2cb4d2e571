/*
 * Hides the assigned light object when the component starts.
 */
using UnityEngine;

public class BtnS : MonoBehaviour
{
	public GameObject lightObj;

	private void Start()
	{
		lightObj.SetActive(false);
	}

	public void BtnDown()
    {
    }

	public void BtnUp()
	{
	}
}
