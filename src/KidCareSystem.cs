/*
 * Runs a pet-care screen where dragged items go to PerformAction. It starts a timed animation
 * coroutine that spends one unit of stock, saves it to PlayerPrefs and lowers the Hunger, Thirst
 * or Mood bar. PlayerPrefs holds the real counts, and UpdateStats reloads them after every change.
 * A first-run tutorial moves a step index through instructions and HandIcons, and each coroutine
 * advances it only at its own stage. GiveReward refills stock from outside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KidCareSystem : MonoBehaviour
{
    public GameObject MainCanvas;

    public GameObject Kid;
    public GameObject CakeBeingEaten;
    public GameObject FoodDropEffect;

    public GameObject BoneBeingEaten;
    public GameObject MilkBeingDrink;
    public GameObject ToyBeingPlayedWith, ToyDropEffect;

    //tutorial properties

    public GameObject GuidePnl;
    public string[] instructions;
    public GameObject[] HandIcons;

    /// <summary>
    /// Each label's first child is an out-of-stock marker; Awake hides all four, and picking up an
    /// empty item shows its marker.
    /// </summary>
    public Text CakeLeft, BonesLeft, MilkLeft, ToysLeft;

    /// <summary>
    /// UpdateStats in Awake overwrites these with the saved counts, or 2 when none is saved.
    /// </summary>
    public int CakeCount = 0, BonesCount = 0, MilkCount = 0, ToysCount = 0;

    public Image Hunger, Thirst, Mood;

    Animator anim;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static KidCareSystem ins;

    /// <summary>
    /// Indexes both instructions and HandIcons; stage 0 is the one Awake shows.
    /// </summary>
    int step = 0;
    bool Tut;

    void Awake()
    {
        ins = this;
        if (!anim)
        {
            anim = Kid.GetComponent<Animator>();
        }
        CakeBeingEaten.SetActive(false);
        ToyBeingPlayedWith.SetActive(false);
        BoneBeingEaten.SetActive(false);
        ToyDropEffect.SetActive(false);
        FoodDropEffect.SetActive(false);

        CakeLeft.transform.GetChild(0).gameObject.SetActive(false);
        BonesLeft.transform.GetChild(0).gameObject.SetActive(false);
        ToysLeft.transform.GetChild(0).gameObject.SetActive(false);
        MilkLeft.transform.GetChild(0).gameObject.SetActive(false);
        UpdateStats();
        // The care tutorial runs until nextStep saves "Care" as 1.
        Tut = PlayerPrefs.GetInt("Care", 0) != 1;
        if (Tut)
        {
            MainCanvas.SetActive(false);
            GuidePnl.SetActive(true);
            GuidePnl.GetComponentInChildren<Text>().text = instructions[0];
            HandIcons[0].SetActive(true);
        }
    }
    private void Update()
    {
    }

    /// <summary>
    /// Does nothing when the item's stock is 0 or below. The stock is spent only after the started
    /// coroutine's first wait, not here.
    /// </summary>
    public void PerformAction(Item_Type Type, DragDropScript Obj)
    {
        switch (Type)
        {
            case Item_Type.None:
                break;
            case Item_Type.Toy:
                if (ToysCount > 0)
                {
                    StartCoroutine(ResetItem(Obj));
                    StartCoroutine(StartPlaying(ToyBeingPlayedWith));
                }
                break;
            case Item_Type.Cake:
                if (CakeCount > 0)
                {                    
                    StartCoroutine(ResetItem(Obj));
                    StartCoroutine(BeginEating(CakeBeingEaten, Item_Type.Cake));
                }
                break;
            case Item_Type.Milk:
                if (MilkCount > 0)
                {
                    StartCoroutine(ResetItem(Obj));
                    StartCoroutine(BeginDrinking(MilkBeingDrink));
                }
                break;
            case Item_Type.Bones:
                if (BonesCount > 0)
                {
                    StartCoroutine(ResetItem(Obj));
                    StartCoroutine(BeginEating(BoneBeingEaten, Item_Type.Bones));
                }
                break;
        }
    }
    /// <summary>
    /// On pick-up of an item with no stock, clears every marker and shows only this item's.
    /// Otherwise it shows the drop effect while the item is held and hides it once dropped. Toys
    /// use ToyDropEffect, while cake, bones and milk share FoodDropEffect.
    /// </summary>
    public void CheckWhatIsPickedOrDropped(Item_Type Type, bool isDropped = false)
    {

        switch (Type)
        {
            case Item_Type.None:
                break;
            case Item_Type.Toy:
                if (ToysCount <= 0 && !isDropped)
                {
                    SetBtns();
                    ToysLeft.transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    ToyDropEffect.SetActive(!isDropped);
                }
                break;
            case Item_Type.Cake:
                if (CakeCount <= 0 && !isDropped)
                {
                    SetBtns();
                    CakeLeft.transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    FoodDropEffect.SetActive(!isDropped);
                }
                break;
            case Item_Type.Bones:
                if (BonesCount <= 0 && !isDropped)
                {
                    SetBtns();
                    BonesLeft.transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    FoodDropEffect.SetActive(!isDropped);
                }
                break;
            case Item_Type.Milk:
                if (MilkCount <= 0 && !isDropped)
                {
                    SetBtns();
                    MilkLeft.transform.GetChild(0).gameObject.SetActive(true);  
                }
                else
                {
                    FoodDropEffect.SetActive(!isDropped);
                }
                break;
        }
    }
    /// <summary>
    /// Hides all four out-of-stock markers; the activeSelf checks only skip markers already hidden.
    /// </summary>
    void SetBtns()
    {
        if (CakeLeft.transform.GetChild(0).gameObject.activeSelf)
        {
            CakeLeft.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (BonesLeft.transform.GetChild(0).gameObject.activeSelf)
        {
            BonesLeft.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (MilkLeft.transform.GetChild(0).gameObject.activeSelf)
        {
            MilkLeft.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (ToysLeft.transform.GetChild(0).gameObject.activeSelf)
        {
            ToysLeft.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plays Eat for 1.5 s, then spends one cake or bone, and any type other than Cake is charged
    /// to bones. The food stays visible 1 s longer.
    /// </summary>
    IEnumerator BeginEating(GameObject obj, Item_Type type)
    {
        if (Tut)
        {
            if (HandIcons[1].activeSelf)
            {
                HandIcons[1].SetActive(false);
            }
        }       
        FoodDropEffect.SetActive(false);
        obj.SetActive(true);
        anim.SetBool("Eat",true);
        yield return new WaitForSeconds(1.5f);
        anim.SetBool("Eat", false);
        if (type == Item_Type.Cake)
        {
            CakeCount--;
            // Saved first, since UpdateStats below reloads every count from PlayerPrefs.
            PlayerPrefs.SetInt("Cake", CakeCount);
            
        } else
        {
            BonesCount--;
            PlayerPrefs.SetInt("Bone", BonesCount);
        }      
        // Image clamps fillAmount to 0..1, so a full bar goes from 1 to 0.5 to 0 over two meals.
        Hunger.fillAmount -= 0.5f;
        UpdateStats();
        // Tutorial stage 1 is eating; feeding at another stage does not advance it.
        if (Tut && step == 1)
        {
            nextStep();
        }
        yield return new WaitForSeconds(1f);
        obj.SetActive(false);
    }
    /// <summary>
    /// Like BeginEating for milk: after 1.5 s of Drink, one milk is spent and Thirst drops by 0.5,
    /// advancing tutorial stage 2.
    /// </summary>
    IEnumerator BeginDrinking(GameObject obj)
    {
        if (Tut)
        {
            if (HandIcons[2].activeSelf)
            {
                HandIcons[2].SetActive(false);
            }
        }
        FoodDropEffect.SetActive(false);
        obj.SetActive(true);
        anim.SetBool("Drink", true);
        yield return new WaitForSeconds(1.5f);
        Thirst.fillAmount -= 0.5f;
        MilkCount--;
        PlayerPrefs.SetInt("Milk", MilkCount);
        UpdateStats();

        if (Tut && step == 2)
        {
            nextStep();
        }
        obj.SetActive(false);
        anim.SetBool("Drink", false);
    }
    /// <summary>
    /// Plays Happy for 2.5 s, then spends a toy and lowers Mood by 0.5. The toy hides 1.2 s later,
    /// and tutorial stage 3 advances after 1.2 s more, about 4.9 s after the drop.
    /// </summary>
    IEnumerator StartPlaying(GameObject obj)
    {
        if (Tut)
        {
            if (HandIcons[3].activeSelf)
            {
                HandIcons[3].SetActive(false);
            }
        }
        obj.SetActive(true);
        anim.SetBool("Happy", true);
        yield return new WaitForSeconds(2.5f);
        Mood.fillAmount -= 0.5f;
        ToysCount--;
        PlayerPrefs.SetInt("Toy", ToysCount);
        UpdateStats();
        anim.SetBool("Happy", false);
        yield return new WaitForSeconds(1.2f);
        obj.SetActive(false);
        yield return new WaitForSeconds(1.2f);
        if (Tut && step == 3)
        {
            nextStep();
        }
    }

    /// <summary>
    /// Hides the dragged item and snaps it back to InitialPos at once, then shows it again after
    /// 2.5 s so it stays out of reach during the action.
    /// </summary>
    IEnumerator ResetItem(DragDropScript Obj)
    {
        ToyDropEffect.SetActive(false);
        Obj.gameObject.SetActive(false);
        Obj.transform.localPosition = Obj.InitialPos;
        yield return new WaitForSeconds(2.5f);
        Obj.gameObject.SetActive(true);
    }

    /// <summary>
    /// A fresh install has no saved counts, so the default of 2 gives two of everything.
    /// </summary>
    public void UpdateStats()
    {
 
        CakeCount = PlayerPrefs.GetInt("Cake", 2);
        BonesCount = PlayerPrefs.GetInt("Bone", 2);
        MilkCount = PlayerPrefs.GetInt("Milk", 2);
        ToysCount = PlayerPrefs.GetInt("Toy", 2);

        CakeLeft.text = CakeCount.ToString();
        BonesLeft.text = BonesCount.ToString();
        MilkLeft.text = MilkCount.ToString();
        ToysLeft.text = ToysCount.ToString();
    }

    void DecreaseExp()
    {
    }

    /// <summary>
    /// Forwards the id unchanged to GiveReward.
    /// </summary>
    public void watchVideoToGetItems(int id)
    {
        GiveReward(id);
    }

    /// <summary>
    /// Sets stock to 4 rather than adding, so 1 left becomes 4, and clears the out-of-stock markers.
    /// Ids 0 to 3 are cake, bone, milk and toy; any other id is only printed.
    /// </summary>
    public void GiveReward(int id)
    {
        switch (id)
        {
            case 0:
                PlayerPrefs.SetInt("Cake", 4);
                UpdateStats();
                SetBtns();
                break;
            case 1:
                PlayerPrefs.SetInt("Bone", 4);
                UpdateStats();
                SetBtns();
                break;
            case 2:
                PlayerPrefs.SetInt("Milk", 4);
                UpdateStats();
                SetBtns();
                break;
            case 3:
                PlayerPrefs.SetInt("Toy", 4);
                UpdateStats();
                SetBtns();
                break;
            default:
                print(id);
                break;
        }
    }

    /// <summary>
    /// Advances only while the guide panel is showing, so calls after the tutorial ends do nothing.
    /// </summary>
    public void initiateTutorial()
    {
        if (GuidePnl.activeSelf)
        {
            nextStep();
        }
    }
    /// <summary>
    /// Hides the current stage, then shows the next instruction and hand icon, or ends the tutorial
    /// once step passes the last hand icon. instructions needs at least as many entries as
    /// HandIcons. With four icons, initiateTutorial moves step from 0 to 1, then eating, drinking
    /// and playing move it to 4, which ends it.
    /// </summary>
    void nextStep()
    {
        GuidePnl.SetActive(false);
        HandIcons[step].SetActive(false);
        step++;        
        if (step < HandIcons.Length)
        {
            GuidePnl.SetActive(true);
            GuidePnl.GetComponentInChildren<Text>().text = string.Empty;
            GuidePnl.GetComponentInChildren<Text>().text = instructions[step];
            HandIcons[step].SetActive(true);            
        }
        else if(step >= HandIcons.Length)
        {
            // With Tut cleared, the coroutines no longer touch hand icons or step.
            Tut = false;
            GuidePnl.SetActive(false);
            PlayerPrefs.SetInt("Care", 1);           
            MainCanvas.SetActive(true);
        }
        


    }
}
