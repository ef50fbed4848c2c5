using UnityEngine;

public class FinishPoint : MonoBehaviour
{
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Opponent") && !RaceManager.ins.IsCompleted)
		{
			RaceManager.ins.IsCompleted = true;
		}
		else if (other.gameObject.CompareTag("Player") && !RaceManager.ins.IsCompleted)
		{
			RaceManager.ins.CountCheckpoints++;
			GamePlay.ins.txtCountCheckpoints.text = RaceManager.ins.CountCheckpoints.ToString();
			gameObject.SetActive(false);
			// The race is decided only when the player's count reaches the total.
			if (RaceManager.ins.CountCheckpoints >= RaceManager.ins.totalCheckpoints)
			{
				RaceManager.ins.IsCompleted = true;
				RaceManager.ins.RaceWin();
			}
		}
		else if (other.gameObject.CompareTag("Player") && RaceManager.ins.IsCompleted)
		{
			// Reached only after a rival decided the race; the count still
			// rises before the loss.
			RaceManager.ins.CountCheckpoints++;
			GamePlay.ins.txtCountCheckpoints.text = RaceManager.ins.CountCheckpoints.ToString();
			gameObject.SetActive(false);
			RaceManager.ins.RaceLost();
		}
	}
}
