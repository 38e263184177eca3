using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script responsible for holding the UI elements from the header panel and updating their info
/// </summary>
public class HeaderPanel : GeneralScript {
    /// <summary>
    /// Background UI sprite object used for the header background
    /// </summary>
    public UISprite headerBgSprite;
    /// <summary>
    /// The label where the player's current Hp is set
    /// </summary>
    public UILabel healthLabel;
    /// <summary>
    /// The label where the player's Max Hp is set
    /// </summary>
    public UILabel healthMaxLabel;
    /// <summary>
    /// The label where the player's current stamina is set
    /// </summary>
    public UILabel staminaLabel;
    /// <summary>
    /// The label where the player's Max stamina is set
    /// </summary>
    public UILabel staminaMaxLabel;
    /// <summary>
    /// The label where the player's current cash is set
    /// </summary>
    public UILabel cashLabel;
    /// <summary>
    /// The label where the serve's current game time is set
    /// </summary>
    public UILabel gameTimeLabel;
    /// <summary>
    /// The label where the local current time is set
    /// </summary>
    public UILabel localTimeLabel;
    /// <summary>
    /// The label where the player's current Cartel Diamonds is set
    /// </summary>
    public UILabel diamondsLabel;
    /// <summary>
    /// The bar showing the player's current heat, as a percentage
    /// </summary>
    public UISlider heatBar;
    /// <summary>
    /// The visual counter shown when a player is doing mafia jobs - doing jail
    /// </summary>
    public UILabel bustedLabel;
    /// <summary>
    /// The title label shown next to the back button, representing the current panel title
    /// </summary>
    public UILabel titleLabel;
    /// <summary>
    /// The button object used to go back to the last visited panel
    /// </summary>
    public UIButton backButton;
    /// <summary>
    /// The button object used to show the help of the current panel
    /// </summary>
    public UIButton helpButton;
    /// <summary>
    /// The date value set received from ther server, representing the server game time
    /// </summary>
    private DateTime serverTime;
    /// <summary>
    /// The date value set received from ther server, representing the local time
    /// </summary>
    private DateTime localTime;

    // Use this for initialization
    void Awake()
    {
    }

    /// <summary>
    /// Starts the serve local time.
    /// </summary>
    /// <param name="sTime">The received date representing the server game time</param>
    public void StartServeLocalTime(DateTime sTime)
    {
        serverTime = sTime;
        localTime = DateTime.Now;
        CancelInvoke();
        // Any earlier timer is cancelled first, so calling this again does not make the clock tick
        // twice as fast.
        InvokeRepeating("UpdateTime", 1f, 1f);
    }

    /// <summary>
    /// Function called by an invoke repeating action to update the serve time and local time
    /// based on the existing time value and incrementing one unit each time
    /// </summary>
    void UpdateTime()
    {
        gameTimeLabel.text = "GT: " + serverTime.ToString("t");
        localTimeLabel.text = "LT: " + localTime.ToString("t");
        // Both clocks advance by one second for each call instead of reading the system clock, so
        // they can drift.
        serverTime = serverTime.AddSeconds(1);
        localTime = localTime.AddSeconds(1);
    }

    /// <summary>
    /// Refresh the header UI info
    /// </summary>
    public void UpdateHeader(Dictionary<string, string> headerStats)
    {
        string headerPiece;
        if (headerStats.TryGetValue("health", out headerPiece))
        {
            healthLabel.text = headerPiece;
        }

        if (headerStats.TryGetValue("max_health", out headerPiece))
        {
            healthMaxLabel.text = "/" + headerPiece;
        }

        if (headerStats.TryGetValue("stamina", out headerPiece))
        {
            staminaLabel.text = headerPiece;
        }

        if (headerStats.TryGetValue("max_stamina", out headerPiece))
        {
            staminaMaxLabel.text = "/" + headerPiece;
        }

        if (headerStats.TryGetValue("heat", out headerPiece))
        {
            // Heat is a whole percentage; a value that is not an integer makes int.Parse throw.
            int heatValue = int.Parse(headerPiece);
            heatBar.value = heatValue / 100f;
        }
        // Busted stays hidden unless in_jail is 1, but the background changes only when in_jail is
        // present.
        bustedLabel.gameObject.SetActive(false);
        if (headerStats.TryGetValue("in_jail", out headerPiece))
        {
            if (int.Parse(headerPiece) == 1)
            {
                bustedLabel.gameObject.SetActive(true);
                headerBgSprite.spriteName = "header_prison_back";
            }
            else
            {
                headerBgSprite.spriteName = "bg_header";
            }
        }

        if (headerStats.TryGetValue("cash", out headerPiece))
        {
            double displayCash = StringToDouble(headerPiece);
            // Zero is handled on its own because "#,#" would format 0 as an empty string.
            if (displayCash == 0)
            {
                cashLabel.text = "0";
            }
            else if (displayCash < 10000)
            {
                cashLabel.text = displayCash.ToString("#,#");
            }
            else if (displayCash < 100000)
            {
                displayCash /= 1000;
                // The comma before "K" scales by 1000 once more, so the value is divided by a
                // million in total. For example, 50000 gives 0.05, which formats as ".05K".
                cashLabel.text = displayCash.ToString("#,#.00,K");
            }
            else if (displayCash < 1000000)
            {
                displayCash /= 1000;
                cashLabel.text = displayCash.ToString("#,#.0,K"); ;
            }
            else if (displayCash < 10000000)
            {
                displayCash /= 1000000;
                cashLabel.text = displayCash.ToString("#,#.000,M");
            }
            else if (displayCash < 100000000)
            {
                displayCash /= 1000000;
                cashLabel.text = displayCash.ToString("#,#.00,M");
            }
            else if (displayCash < 1000000000)
            {
                displayCash /= 1000000;
                cashLabel.text = displayCash.ToString("#,#.0,M"); ;
            }
            else if (displayCash < 10000000000)
            {
                displayCash /= 1000000000;
                cashLabel.text = displayCash.ToString("#,#.00,B");
            }
            else
            {
                displayCash /= 1000000000;
                cashLabel.text = displayCash.ToString("#,#.0,B");
            }
        }
        if (headerStats.TryGetValue("rc", out headerPiece))
        {
            // "N0" adds group separators and no decimals, so 12345 shows as "12,345".
            diamondsLabel.text = StringToInt(headerPiece).ToString("N0");
        }
    }

    /// <summary>
    /// Updates the back button states based on the back panels
    /// </summary>
    /// <param name="backPanelsNo">Back panels no included into the stack</param>
    public void UpdateBackButton (int backPanelsNo)
    {
        // The back button is shown only when more than one panel is in the back stack.
        backButton.gameObject.SetActive((backPanelsNo > 1) ? true : false);
    }

    /// <summary>
    /// Updates the label title of the panels
    /// </summary>
    /// <param name="title">Title of the current panel</param>
    public void UpdateTitleLabel(string title)
    {
        titleLabel.text = title;
    }

    /// <summary>
    /// Back button pressed
    /// </summary>
    public void BackButtonPressed()
    {
        PanelsManager.instance.ShowLastPanel();
    }

    /// <summary>
    /// Help button pressed
    /// </summary>
    public void HelpButtonPressed()
    {
        PanelsManager.instance.ShowHelpForCurrentPanel();
    }
}
