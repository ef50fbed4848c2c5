/*
 * Runs a step-by-step tutorial from the inspector-filled tutorial array, using counter as the
 * shared index of the current step. Start waits startDelay seconds and types the first step's
 * text, then each Next call hides the old mask, advances counter and shows the new step's element,
 * item, mask and instruction. Gameplay reports progress through TutorialActionStarted and
 * TutorialActionComplete, and the latter marks the step cleared and schedules Next. A step flagged
 * finishBtn ends the tutorial through Finish.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// One tutorial step; a step's UiMask is shown by Next only when its UiElement is also set.
    /// </summary>
    [System.Serializable]
    public class Tutorial
    {
        public GameObject UiElement;
        public GameObject UiMask;
        public GameObject itemToInteract;
        public bool hasIns;
        [ShowIf("hasIns", true)]
        [TextArea]
        public string ins;
        public bool nxtBtn;
        public bool finishBtn;
        public bool isClear;
    }

    public Tutorial[] tutorial;
    
    [FoldoutGroup("UI")]
    [Range(0,10)]
    public float startDelay = 3;
    
    [FoldoutGroup("UI")]
    public GameObject btnNext;
    
    [FoldoutGroup("UI")]
    public GameObject pnlIns;
    
    [FoldoutGroup("UI")]
    public GameObject pnlGuide;

    [FoldoutGroup("UI")]
    public GameObject pnlName;

    [FoldoutGroup("UI")]
    public Text txtIns;
    
    [FoldoutGroup("UI")]
    public Text txtTip;
    
    [FoldoutGroup("UI")]
    public Text txtNameError;
    
    [FoldoutGroup("UI")]
    public InputField inputName;

    private string Message;
    
    private int counter;
    /// <summary>
    /// Step index last passed to an action callback, used to test that step's isClear flag.
    /// </summary>
    private int lastInvoked;


    /// <summary>
    /// Unity runs Start as a coroutine, so the delay postpones only the first instruction, which
    /// goes to the guide panel.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(startDelay);
        counter = 0;
        Instructions(txtTip, pnlGuide, tutorial[counter].ins);
    }

    #region BtnInteraction
    
    public void ButtonSound()
    {
        GlobalAudioPlayer.PlaySFX("ButtonSound");
    }
    
    public void Next()
    {
        ButtonSound();
        if (tutorial[counter].finishBtn)
        {
            Finish();
        }

        else
        {
            // Halts any text still being typed or panel waiting to appear, so the previous step's
            // text stops writing over the new one.
            StopAllCoroutines();
            btnNext.SetActive(false);
            if (tutorial[counter].UiMask)
            {
                tutorial[counter].UiMask.SetActive(false);
            }
            
            counter++;

            if (tutorial[counter].UiElement)
            {
                pnlGuide.SetActive(false);
                tutorial[counter].UiElement.gameObject.SetActive(true);
                
                if (tutorial[counter].UiMask)
                {
                    nextMask();
                }
            }
            if (tutorial[counter].itemToInteract)
            {
                pnlGuide.SetActive(false);
                tutorial[counter].itemToInteract.SetActive(true);
            }
            // With a UiElement the text goes to pnlIns after 0.5 s; otherwise it is typed letter
            // by letter into txtTip on the guide panel.
            if (tutorial[counter].hasIns)
            {
                if (tutorial[counter].ins != null)
                {
                    if (tutorial[counter].UiElement)
                    {
                        StartCoroutine(SetText(pnlIns,txtIns,tutorial[counter].ins));
                    }
                    else
                    {
                        Instructions(txtTip,pnlGuide,tutorial[counter].ins);
                    }
                }
            }
        }
    }

    private void nextMask()
    {
        tutorial[counter].UiMask.SetActive(true);
    }
    
    public void EnterName()
    {
        ButtonSound();
        // Empty or whitespace input shows the error label with whatever text it already holds; the
        // text is only replaced for short names, e.g. "ab" has length 2 and fails.
        if (inputName.text.IsNullOrWhitespace())
        {
            txtNameError.gameObject.SetActive(true);
        }
        else
        {
            if (inputName.text.Length < 3)
            {
                txtNameError.text = "At least 3 characters required.";
                txtNameError.gameObject.SetActive(true);
            }
            else
            {
                pnlName.SetActive(false);
                GlobalValue.PlayerName = inputName.text;
                // The tutorial advances before the ad check, so a missing startup interstitial
                // only skips the ad.
                Next();

                if (!ConsoliAds.Instance.IsInterstitialAvailable(AD_TYPE.Startup)) return;
                ConsoliAds.Instance.ShowInterstitial(AD_TYPE.Startup);

            }
        }
    }
    #endregion
    
    /// <summary>
    /// Hides the instruction panel and step t's mask, unless step t is already cleared.
    /// </summary>
    public void TutorialActionStarted(int t)
    {
        lastInvoked = t;
        if (tutorial[lastInvoked].isClear) return;
        pnlIns.SetActive(false);
        if (tutorial[lastInvoked].UiMask) tutorial[lastInvoked].UiMask.SetActive(false);
    }

    public void TutorialActionComplete(int t)
    {
        lastInvoked = t;
        // Stops repeat completions: nothing happens past the last step or when step t is cleared,
        // but the flag is then set on the current step, not on t.
        if (counter >= tutorial.Length || tutorial[lastInvoked].isClear) return;
        tutorial[counter].isClear = true;
        Invoke("Next",1.25f);
    }

    public void Finish()
    {
        // Stores 1 under the "Tutorial" preference key before loading the main menu scene.
        PlayerPrefs.SetInt("Tutorial",1);
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }
    
    /// <summary>
    /// A null tip leaves the panel untouched and starts no typing.
    /// </summary>
    public void Instructions(Text t,GameObject pnl,string tip)
    {
        if (tip != null)
        {
            pnl.SetActive(true);
            
            StartCoroutine(Wait_String (t,tip));
        }
    }
   
    IEnumerator SetText(GameObject pnl,Text t,string s)
    {
        t.text = s;
        yield return new WaitForSeconds(0.5f);
        pnl.SetActive(true);
    }

    /// <summary>
    /// Waits 0.75 s, shows the next button for nxtBtn or finishBtn steps, then adds one character
    /// every 0.04 s, so a 50-character message finishes about 2.75 s after starting.
    /// </summary>
    IEnumerator Wait_String(Text t,string s)
    {
        yield return new WaitForSeconds(0.75f);
        
        if (tutorial[counter].nxtBtn ||tutorial[counter].finishBtn)
        {
            btnNext.SetActive(true);
        }
        
        Message = s;
        
        t.text = string.Empty;
        
        foreach (var letter in Message)
        {
            t.text += letter;
            yield return new WaitForSeconds(0.04f);
        }
    }
}
