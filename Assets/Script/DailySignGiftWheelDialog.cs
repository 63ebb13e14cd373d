/*
 * Runs the daily lucky wheel. It spins up, waits for the stop button, draws a weighted reward from
 * config and grants it, then eases the wheel onto that slot and allows closing. The Index
 * constants set the slot order and also index the reward-count list, the slot labels and Awards.
 * Update keeps the pointer animation in step with the wheel angle every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailySignGiftWheelDialog : Dialog {

	/// <summary>
	/// Slot indices around the wheel, 45 degrees apart. They also index the comma lists in
	/// LuckyWheelRewadCount and LuckyWheelProbability.
	/// </summary>
	const int IndexHint2 = 0;
	const int IndexCoin1 = 1;
	const int IndexHint3 = 2;
	const int IndexCoin2 = 3;
	const int IndexHint1Sale = 4;
	const int IndexCoin3 = 5;
	const int IndexHint2Sale = 6;
	const int IndexCoin4 = 7;

	[Header ("转盘数据")]
	public Button BtnClose;
	public Button BtnStop;
	public GameObject Mask;
	public GameObject LightEffect;
	public Animator LightAni;
	public Transform RotationView;
	public Animation PointerAni;
	public GameObject[] Awards;
	public Text[] WheelItemText;
	public float MaxSpeed = 100f;
	public float speed;
	int target;
	string[] RewardCountTextList;
	bool canClickClose;

	protected override void Start() {
		base.Start ();
		// Close does nothing until the landing phase ends and sets canClose.
		canClose = false;
		GetComponent<Canvas> ().worldCamera = Camera.main;
		BtnStop.gameObject.SetActive(false);
		BtnClose.gameObject.SetActive (false);
		BtnClose.onClick.AddListener(Close);

		TalvoZa.Log.Info("转盘"+AppFacade.Instance.GetDataManager().BusinessData.ConfigData.RewardConfig.LuckyWheelRewadCount);
		RewardCountTextList = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.RewardConfig.LuckyWheelRewadCount.Trim().Split(',');
		// The two sale slots get no label from config here.
		WheelItemText[IndexHint2].text = RewardCountTextList[IndexHint2];
		WheelItemText[IndexHint3].text = RewardCountTextList[IndexHint3];
		WheelItemText[IndexCoin1].text = RewardCountTextList[IndexCoin1];
		WheelItemText[IndexCoin2].text = RewardCountTextList[IndexCoin2];
		WheelItemText[IndexCoin3].text = RewardCountTextList[IndexCoin3];
		WheelItemText[IndexCoin4].text = RewardCountTextList[IndexCoin4];
		StartCoroutine(WheelRoutine());
	}

	void Update()
	{
		// Takes the position inside the current 45 degree slot: z 100 leaves 10, giving 10/45, so
		// time is about 0.78. The cursor animation therefore replays once for each slot passed.
		var normalizedTime = 1f - RotationView.eulerAngles.z % 45f / 45f;
		PointerAni["SpinWheelCursor"].time = normalizedTime;
		PointerAni.Sample();
	}
		
	public override void Close () {
		if ( canClose ) {
			base.Close();
		}
	}

	IEnumerator WheelRoutine()
	{

		string[] rates;
		int total_probability = 0;
		int new_target;
		int ratetarget;
		int copyTarget,targetAngle;
		float additionalSpinAngle,curAngle;


		yield return new WaitForSeconds(0.5f);
		LightAni.SetBool ("IsTrue", true);
		LightEffect.SetActive (false);
		Mask.SetActive(false);
		Sound.instance.PlayLooping(Sound.Others.WheelSpin);

		// rising phase
		while (speed < MaxSpeed)
		{
			// Accelerates by 90 degrees per second each second, so it reaches the default MaxSpeed
			// of 100 in about 1.1 seconds. A negative z rotation turns the wheel clockwise.
			speed = Mathf.MoveTowards(speed, MaxSpeed, Time.deltaTime * 90f);
			RotationView.Rotate(0f, 0f, -speed * Time.deltaTime);
			yield return 0;
		}

		BtnStop.gameObject.SetActive(true);
		BtnStop.onClick.RemoveAllListeners();
		bool stoped = false;
		BtnStop.onClick.AddListener(delegate() {
			Sound.instance.PlayButton(Sound.Button.Default);
			stoped = true;
			BtnStop.gameObject.SetActive(false);
			LightAni.SetBool("IsTrue",false);
			TalvoZa.Log.Info("StopButtonClick");
		});

		// spinning phase
		while (!stoped)
		{
			RotationView.Rotate(0f, 0f, -speed * Time.deltaTime);
			yield return 0;
		}

		BtnStop.onClick.RemoveAllListeners();

		rates = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.RewardConfig.LuckyWheelProbability.Trim().Split(',');
		// cal total_probability
		for (int k = 0; k < rates.Length; k++) {
			total_probability += int.Parse (rates [k]);
		}
		TalvoZa.Log.Info ("total_probability==========" + total_probability);
		// Picks a weighted slot by drawing from 1 up to, but not including, the total, then
		// subtracting weights in order until the value reaches zero. With weights 10,20,... a draw
		// of 25 goes to 15 and then -5, so slot 1 wins. rates needs at least eight entries.
		ratetarget = Random.Range (1, total_probability);
		for (int j = 0; j < 8; j++) {
			ratetarget -= int.Parse (rates [j]);
			if (ratetarget <= 0) {
				target = j;
				break;
			}

		}
		TalvoZa.Log.Info ("target=========" + target);
		
		switch (target) {
		case (IndexCoin1):
		case (IndexCoin2):
		case (IndexCoin3):
		case (IndexCoin4):
			{
				// The reward is granted here, before the wheel lands.
				int value = int.Parse(RewardCountTextList[target]);
				AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(value);
				Awards[target].GetComponentInChildren<Text>().text = string.Empty + value;
				ReportDataManager.DailyWheelGift("coin", "gold", value);
				break;
			}
		case (IndexHint2):
			{
				int value = int.Parse(RewardCountTextList[target]);
				AppFacade.Instance.GetDataManager().SkillData.AddSpecificHintCount (value);
				Awards[target].GetComponentInChildren<Text>().text = string.Empty + value;
				ReportDataManager.DailyWheelGift("hint", "hint2", value);
				break;
			}
		case (IndexHint3):
			{
				int value = int.Parse(RewardCountTextList[target]);
				AppFacade.Instance.GetDataManager().SkillData.AddMultiHintCount (value);
				Awards[target].GetComponentInChildren<Text>().text = string.Empty + value;
				ReportDataManager.DailyWheelGift("hint", "hint3", value);
				break;
			}
		case (IndexHint1Sale):
			{
				int value = int.Parse(RewardCountTextList[target]);
				// Sale slots pass 0 as the first argument and set no award label.
				AppFacade.Instance.GetDataManager().SkillData.AddHintHalfTime(0, value);
				ReportDataManager.DailyWheelGift("hint", "hint1sale", value);
				break;
			}
		case (IndexHint2Sale):
			{
				int value = int.Parse(RewardCountTextList[target]);
				AppFacade.Instance.GetDataManager().SkillData.AddSpecificHintHalfTime(0, value);
				ReportDataManager.DailyWheelGift("hint", "hint2sale", value);
				break;
			}
		}

		// Slot 0 is treated as 8, so 8*45-360 gives 0, which the check below moves to -360. Slot 3
		// gives 3*45-360 = -225.
		new_target = target != 0 ? target : 8;

		copyTarget = new_target;
		targetAngle = copyTarget * (360 / 8) - 360;


		// The wheel first lands 32.5 degrees past or 12.5 degrees short of the slot, then settles
		// back onto targetAngle.
		additionalSpinAngle = -10 + (Random.value > 0.5f ? -22.5f : 22.5f);

		// Targets within 120 degrees of zero get one more backward turn; for example slot 6 moves
		// from -90 to -450.
		if (Mathf.Abs(targetAngle) < 90 + 30) {
			targetAngle -= 360;
		}

		curAngle = RotationView.eulerAngles.z;
		// landing phase
		while (additionalSpinAngle != 0 || curAngle != targetAngle + additionalSpinAngle) {

			// Speed eases toward the remaining distance divided by 3, plus 15, capped at MaxSpeed;
			// with 150 degrees left it aims at 65. The rate of change grows with the current
			// speed.
			speed = Mathf.MoveTowards(speed, Mathf.Min(MaxSpeed, Mathf.Abs(curAngle - additionalSpinAngle - targetAngle) / 3f + 15f), Time.deltaTime * 3f * (Mathf.Abs(speed) + 5f));

			curAngle = Mathf.MoveTowards(curAngle, targetAngle + additionalSpinAngle, speed * Time.deltaTime);
		    RotationView.transform.eulerAngles = Vector3.forward * curAngle;

			if (curAngle == (targetAngle + additionalSpinAngle)) {
				// Zeroing the offset ends the first leg, and the loop then runs until curAngle
				// equals targetAngle exactly, which MoveTowards reaches.
				additionalSpinAngle = 0;
			}
			yield return 0;
		}
		// end phase

		Sound.instance.StopLooping();
		Sound.instance.Play(Sound.Others.WheelStop);
		Mask.SetActive (true);
		LightEffect.SetActive (true);
		Awards [target].SetActive (true);
		BtnClose.gameObject.SetActive (true);
		canClose = true;
		canClickClose = true;
	}

	
}
