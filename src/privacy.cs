using UnityEngine;

public class privacy : MonoBehaviour
{
    public GameObject priv_Policy;
    // Start is called before the first frame update
    void Start()
    {
        // A missing key counts as 1, so the first launch shows the panel; any other value hides
        // it.
        if(PlayerPrefs.GetInt("Policy", 1) == 1)
        {
            priv_Policy.SetActive(true);
        }
        else
        {
            priv_Policy.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void link()
    {
        Application.OpenURL("http://publisher.example/privacy-policy/");
    }

    public void Agree()
    {
        // Hides the panel now; any value but 1 keeps it hidden from the next Start on.
        PlayerPrefs.SetInt("Policy", 2);
        priv_Policy.SetActive(false);
    }

    public void Exit()
    {
        Application.Quit();
    }
}
