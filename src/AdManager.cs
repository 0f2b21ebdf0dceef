/*
 * Plays Unity Ads videos and updates UI panels with the outcome. ShowAd plays a plain ad when one
 * is ready and closes the pause and confirmation panels. ShowRewardedAd plays the "rewardedVideo"
 * placement and opens the confirmation panel. HandleAdResult then reports the outcome in
 * afterVideoTxt, and only a finished video adds 50 to the score.
 */
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine;

public class AdManager : MonoBehaviour {
 
    public Transform videoConfrmPanel;
    public Text afterVideoTxt;
    public Text pausePanelTradeTxt;
    public Transform pausePanel;
 
    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            // The callback runs once the ad closes, and hides pausePanel whatever the result.
            var options = new ShowOptions { resultCallback = HandleShortAdResult };
            Advertisement.Show(options);
        }
        // These run as soon as Show returns, or right away when no ad is ready.
        pausePanel.gameObject.SetActive(false);
        videoConfrmPanel.gameObject.SetActive(false);
    }
 
    public void ShowRewardedAd()
    {
        // Stays shown until HandleAdResult replaces it with the outcome.
        afterVideoTxt.text = "Starting..";
        GameManager.inst.UpdateScore();
        var options = new ShowOptions { resultCallback = HandleAdResult };
        Advertisement.Show("rewardedVideo", options);
        videoConfrmPanel.gameObject.SetActive(true);
    }
 
    public void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                afterVideoTxt.text = "Update Failed! Please check internet.";
                break;
 
            case ShowResult.Skipped:
                afterVideoTxt.text = "Update Failed! Ad did not played fully.";
                break;
 
            case ShowResult.Finished:
                afterVideoTxt.text = "Score updated!";
                ScoreM.Score.UpdateScore(50);
                GameManager.inst.UpdateScore();
                // Shows the saved "Score" pref, or 0 if it was never saved.
                pausePanelTradeTxt.text = PlayerPrefs.GetInt("Score", 0).ToString();
                break;
        }
    }
 
    public void HandleShortAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                pausePanel.gameObject.SetActive(false);
                break;
 
            case ShowResult.Skipped:
                pausePanel.gameObject.SetActive(false);
                break;
 
            case ShowResult.Finished:
                pausePanel.gameObject.SetActive(false);
                break;
        }
    }
 
    public void CloseVideoConfmPnl()
    {
        videoConfrmPanel.gameObject.SetActive(false);
    }
}
