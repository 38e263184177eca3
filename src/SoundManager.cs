using UnityEngine;

/// <summary>
/// Plays the game's sound effects. There is no audio device, so each sound is logged instead, and
/// only while the player has sound on.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance = null;

	void Awake()
	{
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy(transform.gameObject);

		DontDestroyOnLoad(this.gameObject);
	}

	#region SOUNDS
	public void PlayBankAccessSound()
	{
		Play("bank_access");
	}

	public void PlayBankDepositWithdrawSound()
	{
		Play("bank_deposit_withdraw");
	}

	public void PlayHospitalAccessSound()
	{
		Play("hospital_access");
	}

	public void PlayPoliceAccessSound()
	{
		Play("police_access");
	}

	public void PlayFightSound()
	{
		Play("fight");
	}

	private void Play(string sound)
	{
		if (UserManager.instance && UserManager.instance.soundON) {
			GeneralScript.Log("Sound: " + sound);
		}
	}
	#endregion
}
