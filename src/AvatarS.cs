/*
 * Stores the picked avatar index at once; the name, capped at 15 characters, is saved only after a
 * pick and when non-empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarS : MonoBehaviour
{
	public InputField inputNama;
	private bool isChoosen;

	private void Start()
	{
		inputNama.characterLimit = 15;
	}

	public void pilihAvatar(int ke)
	{
		isChoosen = true;
		PlayerStatS.instance.Avatar = ke;
	}

	public void confirmAvatar()
	{
		if (inputNama.text.Length > 0 && isChoosen)
		{
			PlayerStatS.instance.unPemain = inputNama.text;
		}
	}
}
