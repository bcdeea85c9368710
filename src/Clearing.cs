/*
 * Tracks the run's score and coins and shows them on the results screen. Enemies add to the static
 * score and conis totals through HandlingScore and HandlingConis. Handling then compares score
 * with the best stored in PlayerPrefs under a per-mode key, saves a new best and fills the three
 * texts. Start must run first because it finds the texts and buttons by object name. Both exit
 * buttons add conis to the saved "Conis" total before loading a scene.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Clearing : MonoBehaviour {

    public static Clearing _instance;
    public Model model;

    public Text maxScoreText;
    public Text scoreText;
    public Text coinsText;
    public Button nextButton;
    /// <summary>
    /// Static, so every enemy in the scene adds into one shared total that Handling reads.
    /// </summary>
    public static int score = 0;
    public static int conis = 0;

    public int maxScore;
    public Button resbutton;
    void Start()
    {
        _instance = this;
        maxScoreText = GameObject.Find("MaxScoreText").GetComponent<Text>();
        scoreText = GameObject.Find("ScoreText").GetComponent<Text>();
        coinsText = GameObject.Find("CoinsText").GetComponent<Text>();
        nextButton = GameObject.Find("NextButton").GetComponent<Button>();
        if (model == Model.Guards)
        {
            // In Guards mode a second button banks the coins like QuitGame does, but loads scene 4
            // instead of scene 0.
            resbutton = GameObject.Find("ResNextButton").GetComponent<Button>();
            resbutton.onClick.AddListener(delegate
            {
                PlayerPrefs.SetInt("Conis", PlayerPrefs.GetInt("Conis") + conis);
                SceneManager.LoadScene(4);
            });
        }

        
        nextButton.onClick.AddListener(QuitGame);

        // Hides the object two levels above the best-score text, so the results panel starts
        // hidden.
        maxScoreText.transform.parent.parent.gameObject.SetActive(false);
    }

    public static  void HandlingScore(int _score)
    {
        score += _score;
    }

    public static void HandlingConis(int _conis)
    {
        conis += _conis;
    }


    public void Handling()
    {
        string maxScoreKey = model == Model.Guards ? "GuardsMaxScore" : "MaxScore";
        // GetInt returns 0 for a key that was never saved, so on a first run any positive score
        // becomes the best. For example, score 120 against a stored 100 saves 120, while against a
        // stored 150 nothing is written and 150 is shown.
        if (score > PlayerPrefs.GetInt(maxScoreKey))
        {
            maxScore = score;
            if (model == Model.Standard)
            {
                PlayerPrefs.SetInt("MaxScore", maxScore);
            }
            else if (model == Model.Guards)
            {
                PlayerPrefs.SetInt("GuardsMaxScore", maxScore);
            }
            
        }
        if(model == Model.Standard)
        {
            maxScoreText.text = PlayerPrefs.GetInt("MaxScore").ToString();
        }
        else if(model == Model.Guards)
        {
            maxScoreText.text = PlayerPrefs.GetInt("GuardsMaxScore").ToString();
        }
        
        scoreText.text = score.ToString();
        coinsText.text = conis.ToString();
    }

    public void QuitGame()
    {
        PlayerPrefs.SetInt("Conis", PlayerPrefs.GetInt("Conis") + conis);
        SceneManager.LoadScene(0);
    }
}
