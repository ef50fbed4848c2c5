using System.Collections;
using UnityEngine;

/// <summary>
/// Ends a quest that has an action: shows the quest's action message for its wait, then levels up.
/// </summary>
public class ActionControl : MonoBehaviour
{
    public IEnumerator PerformAction(int questNo)
    {
        GamePlay.Quest quest = GamePlay.ins.quests[questNo];
        GamePlay.ins.txt_Msg.text = quest.actionMessage;
        GamePlay.ins.pnlMsg.SetActive(true);
        yield return new WaitForSeconds(quest.actionWait);
        GamePlay.ins.pnlMsg.SetActive(false);
        GamePlay.ins.LevelUp(2f);
    }

    /// <summary>
    /// Waits, puts the player at the end point, then performs the quest's action.
    /// </summary>
    public IEnumerator PerformAction(int questNo, Transform endPoint, float wait)
    {
        yield return new WaitForSeconds(wait);
        GamePlay.ins.player.transform.position = endPoint.position;
        GamePlay.ins.player.transform.rotation = endPoint.rotation;
        yield return PerformAction(questNo);
    }
}
