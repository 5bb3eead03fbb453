/*
 * Runs the in-game help screen, made of a panel of topic buttons and a panel showing one
 * explanation. Each topic button calls BottoniInfo with a number from 1 to 6. The method writes
 * that topic's English text into spiegazioneText, then hides the button panel and shows the
 * explanation panel. Start opens on the button panel with the explanation hidden. Going back from
 * an explanation is left to whatever calls the two public toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class GestoreInfo : MonoBehaviour
{
    public GameObject panelBottoniInfo;
    public GameObject panelSpiegazioni;
    public Text spiegazioneText;

    /// <summary>
    /// Topic numbers the help buttons pass to BottoniInfo. The number is the only link between a
    /// button and its text, so changing a value here means changing that button's argument too.
    /// </summary>
    private const int SCOPO_S = 1;
    private const int CARS_SEASONS_S = 2;
    private const int UPGRADES_UCP_S = 3;
    private const int COINS_S = 4;
    private const int NOADS_S = 5;
    private const int LEADERBOARD_ACHIEVEMENTS_S = 6;

    /// <summary>
    /// SetActive is called only when the wanted state differs from activeInHierarchy. Under an
    /// inactive parent, a true call runs SetActive, but the panel stays hidden until the parent is
    /// shown.
    /// </summary>
    public void PannelloBottoniInfoOnOff(bool apri)
    {
        if (panelBottoniInfo.activeInHierarchy != apri)
            panelBottoniInfo.SetActive(apri);
    }

    public void PannelloSpiegazioniOnOff(bool apri)
    {
        if (panelSpiegazioni.activeInHierarchy != apri)
            panelSpiegazioni.SetActive(apri);
    }

    /// <summary>
    /// A number outside 1 to 6 falls through to the default and shows the aim text, so a button
    /// with a wrong number still opens a readable page.
    /// </summary>
    public void BottoniInfo(int numero)
    {
        switch (numero)
        {
            case SCOPO_S:
                spiegazioneText.text = "AIM: \n Your goal is to reach the greatest distance with your car. ";
                break;
            case CARS_SEASONS_S:
                spiegazioneText.text = "CARS AND SEASONS: \n You have different cars for you to choose. " +
                    "The first is free to allow you to start your adventure. " +
                    "You can upgrade your car by selecting it and pressing the + button. It will become more powerful and thus will allow you " +
                    "to cover more distance and collect more coins, to be used to further improve performance, buy other cars or buy another season. Some cars have special features" +
                    " that may help you in your race. Try them all and pick your favorite to reach greater distances. \n" +
                    "Currently there are 4 different tracks (seasons) where you can run with your car. At first, you have available, for free, the winter season, but you'll " +
                    "also unlock the other seasons with game coins, and start a new adventure in your favorite season. ";
                break;
            case UPGRADES_UCP_S:
                spiegazioneText.text = "UPGRADES AND UCP: \n Each car has its own performance " +
                    "upgrades that are obtained by pressing the + button and paying in UCP or coins. If you have enough UCP to do an upgrade, you will use them, otherwise, if" +
                    " the UCP are not enough to make an upgrade you will use coins. The UCP are made available by pressing the - buttons (downgrade of an ability). The UCP and " +
                    "ugrades refer to a specific car, so that every car has its values. If you get UCP by downgrading one car, you cannot use them to upgrades another car. ";
                break;
            case COINS_S:
                spiegazioneText.text = "COINS: \n Your car collects coins as you play in a season, hitting "+
                    "them. If you do not complete the level, the coins collected will be delivered to you the same. If you complete the level, reaching the meters indicated " +
                    "as the goal, you will earn a bonus. You can earn 5000 coins by pressing the appropriate button into the garage and watching to the end the video " +
                    "advertisement. You can purchase coins with real money, by pressing the button 'Add coin' and choosing the package you prefer to buy." ;
                break;
            case NOADS_S:
                spiegazioneText.text = "ADS: \n The advertisement will be shown to you, sometimes, during the game. " +
                    "This is a free game and advertising allows me to get a small cash revenue if it is not skipped. You can remove the advertisement permanently for a small price, " +
                    "by pressing the appropriate button located on the upper section of the garage view called 'No ads' and paying the indicated price. In this way, you will not see any advertising execpt " +
                    "the video you can choose to watch to gain 5000 coins (remember that cannot be skipped).";
                break;
            case LEADERBOARD_ACHIEVEMENTS_S:
                spiegazioneText.text = "LEADERBOARD AND ACHIEVEMENTS: \n Each time you reach a new level, " +
                    "you can share it by clicking the 'Post Scores' button from the main menu. You can see the unlocked goals and your ranking pressing the buttons below to post scores. " +
                    "To accomplish these tasks, you must be logged in with your Google account. ";
                break;
            default:
                spiegazioneText.text = "AIM: \n Your goal is to reach the greatest distance with your car. ";
                break;
        }
        // Whatever the topic, the screen always ends on the explanation panel with the buttons
        // hidden.
        PannelloSpiegazioniOnOff(true);
        PannelloBottoniInfoOnOff(false);
    }

    /// <summary>
    /// Puts the screen in its starting layout: topic buttons visible, explanation hidden.
    /// </summary>
    void Start()
    {
        PannelloBottoniInfoOnOff(true);
        PannelloSpiegazioniOnOff(false);
    }

    void Update()
    {

    }
}
