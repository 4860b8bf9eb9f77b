/*
 * Runs the robot shop screen. An index walks the characters array, and updateUI redraws the name,
 * stats, cost and every button from the PlayerSO at that index and from ResourceManager. Buying,
 * equipping and starting a trial change PlayerSO flags and ResourceManager fields, then save and
 * redraw. Start opens on the equipped robot and spawns its shop model, whose Animator the upgrade
 * calls drive.
 */
using Cinemachine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    [Header("Characters")]
    [SerializeField]
    private PlayerSO[] characters;
    [SerializeField]
    [Header("Stats")]
    private float maxSpeed;
    [SerializeField]
    private float maxDamage;
    [SerializeField]
    private float maxHealth;

    [Header("General UI")]
    [SerializeField]
    private Text _name;
    [SerializeField]
    private Image speed;
    [SerializeField]
    private Image damage;
    [SerializeField]
    private Image health;
    [SerializeField]
    private Text description;
    [SerializeField]
    private Text cost;
    [SerializeField]
    private GameObject _lock;
    [SerializeField]
    private GameObject rightButton;
    [SerializeField]
    private GameObject leftButton;
    [SerializeField]
    private GameObject buyButton;
    [SerializeField]
    private GameObject equipButton;
    [SerializeField]
    private GameObject equipPanel;
    [SerializeField]
    private GameObject equippedP;
    [SerializeField]
    private GameObject equippedS;
    [SerializeField]
    private GameObject trialButton;
    [SerializeField]
    private GameObject inTrialButton;
    [SerializeField]
    private GameObject errorPanel;
    [SerializeField]
    private Text coins;
    [SerializeField]
    private GameObject buyFullGameText;

    [Header("References")]
    [Header("Upgrade UI")]
    [SerializeField]
    private Transform characterPosG;

    // Character Upgrading
    private Animator animator;

    private int index;
    private int indexW;
    private GameObject character;
    public bool trialAd = false;
    private bool loadedAd = false;

    private void Start()
    {
        // Opens on the equipped robot; if no entry in characters matches, index ends at 0.
        for (int i = 0; i < characters.Length; i++)
        {
            if (characters[i] == ResourceManager.instance.equippedC)
            {
                index = i;
                break;
            }

            else
                index = 0;
        }
        updateUI();
        // The Animator comes from the model spawned for the starting index, and upgradeEnter and
        // upgradeD drive it.
        animator = Instantiate(characters[index].shopPrefab, characterPosG).GetComponent<Animator>();
    }

    private void Update()
    {
        // Keeps the primary and secondary badges from showing together; the primary badge wins.
        if (equippedP.activeSelf && equippedS.activeSelf)
        {
            equippedS.SetActive(false);
        }
    }

    public void clickSFX()
    {
    }

    public void updateUI()
    {
        _name.text = characters[index].description + " " + characters[index]._name;
        description.text = characters[index].shortDesc;
        coins.text = $"{ResourceManager.instance.currency}";
        cost.text = "" + characters[index].cost;

        equipButton.SetActive(characters[index].boughtNotE);
        equipPanel.SetActive(characters[index].boughtNotE);
        // The buy button needs a positive cost and a robot not yet bought, so a free robot never
        // shows it.
        buyButton.SetActive(characters[index].cost > 0 && !characters[index].bought);

#pragma warning disable CS0252 // Possible unintended reference comparison; left hand side needs cast
        // The trial offer appears only for a robot whose trial is unused and that is not
        // robots[0]; inTrialButton then shows whether its trial is running.
        if (characters[index].trialUsed == false && characters[index] != ResourceManager.instance.robots[0])
        {
            trialButton.SetActive(true);
            if (characters[index].trial == true)
                inTrialButton.SetActive(true);
            else
                inTrialButton.SetActive(false);
        }
        else
        {
            trialButton.SetActive(false);
            inTrialButton.SetActive(false);
        }
#pragma warning restore CS0252 // Possible unintended reference comparison; left hand side needs cast

        equippedP.SetActive(characters[index].equipped);
        // The robot held in ResourceManager.equippedC never shows the secondary badge, whatever
        // its secondaryEquipped flag says.
        if (characters[index] == ResourceManager.instance.equippedC)
        {
            equippedS.SetActive(false);
        }
        else
        {
            equippedS.SetActive(characters[index].secondaryEquipped);
        }

        if (characters[index].locked)
        {
            _lock.SetActive(true);
            description.text = "Unlock in-game to use.";
        }
        else
            _lock.SetActive(false);


        // Adding 0.1 to both sides leaves a thin sliver for a zero stat and avoids dividing by
        // zero when a max is 0. With speed 4 and maxSpeed 9.9 the bar fills to 4.1/10 = 0.41.
        speed.fillAmount = (characters[index].speed + 0.1f) / (maxSpeed + 0.1f);
        damage.fillAmount = (characters[index].damage + 0.1f) / (maxDamage + 0.1f);
        health.fillAmount = (characters[index].health + 0.1f) / (maxHealth + 0.1f);


        // Hiding the arrows at the ends is what keeps right and left, which don't check bounds,
        // inside the array.
        if (index == (characters.Length - 1))
            rightButton.SetActive(false);
        else
            rightButton.SetActive(true);
        if (index == 0)
            leftButton.SetActive(false);
        else
            leftButton.SetActive(true);

        if (!loadedAd)
        {
            buyFullGameText.SetActive(true);
        }

        // This runs after the loadedAd check, so a bought robot hides the full-game text in either
        // case.
        if (characters[index].bought)
        {
            buyFullGameText.SetActive(false);
        }
    }

    // Changing characters on selection screen
    public void right()
    {
        index++;
    }
    public void left()
    {
        index--;
    }
    // Changing character animations and screens of selection screen
    public void upgradeEnter()
    {
        // Resetting Exit clears a pending Exit trigger, so it can't fire right after the Enter
        // transition.
        animator.SetTrigger("Enter");
        animator.ResetTrigger("Exit");
    }
    private void upgradeMode()
    {
    }
    public void generalEnter()
    {
    }
    private void generalMode()
    {
    }
    // Character Upgrading

    public void upgradeD()
    {
        animator.SetTrigger("Attack");
    }
    public void upgradePB(int _indexP)
    {
    }
    public void handleUpgrade()
    {
    }

    private void buttonCheck()
    {
        equippedP.SetActive(characters[index].equipped);
        if (characters[index] == ResourceManager.instance.equippedC)
        {
            equippedS.SetActive(false);
        }
        else
        {
            equippedS.SetActive(characters[index].secondaryEquipped);
        }
    }

    public void buy()
    {
        // With too few coins nothing happens and no message is shown. On success the coins are
        // spent, the robot joins boughtC, and the save is written before the redraw.
        if (ResourceManager.instance.currency >= characters[index].cost)
        {
            ResourceManager.instance.currency -= characters[index].cost;
            ResourceManager.instance.boughtC.Add(characters[index]);
            ResourceManager.instance.saveData();
            updateUI();
        }
    }

    public void equipP()
    {
        // The current robot loses its equipped flag before equippedC moves, so the previous one
        // stops carrying it. A locked robot opens the error panel instead.
        if (!characters[index].locked)
        {
            ResourceManager.instance.equippedC.equipped = false;
            ResourceManager.instance.equippedC = characters[index];
            characters[index].equipped = true;
            ResourceManager.instance.saveData();
            updateUI();
        }
        else
        {
            errorPanel.SetActive(true);
            return;
        }
    }

    public void disableErrorPanel()
    {
        errorPanel.SetActive(false);
    }

    public void equipS()
    {
        // Clears the flag on the old secondary, so only one robot carries secondaryEquipped.
        foreach (PlayerSO character in characters)
            character.secondaryEquipped = false;
        // Besides marking secondaryEquipped, this also makes the browsed robot
        // ResourceManager.equippedC.
        ResourceManager.instance.equippedC = characters[index];
        characters[index].secondaryEquipped = true;
        ResourceManager.instance.saveData();
        updateUI();
    }

    public void equip()
    {
        // A robot with neither flag becomes primary, and an equipped one is handed to equipS. A
        // robot that is only secondary is left unchanged.
        if (!characters[index].equipped && !characters[index].secondaryEquipped)
            equipP();
        else if (characters[index].equipped)
            equipS();
    }

    public void ExitScene()
    {
        // Flags on the browsed robot are reset unless it is ResourceManager.equippedC, and then
        // the main menu loads.
        if (characters[index] != ResourceManager.instance.equippedC)
        {
            characters[index].equipped = false;
            characters[index].trial = false;
        }
        SceneManager.LoadScene("mainMenu");
    }

    public IEnumerator activateTrail()
    {
        // Does nothing unless trialAd is set. If the browsed robot isn't already equipped it
        // becomes equippedC, and oldPrimary loses its equipped flag when it is the robot being
        // replaced.
        if (trialAd)
        {
#pragma warning disable CS0252 // Possible unintended reference comparison; left hand side needs cast
            if (characters[index] != ResourceManager.instance.equippedC)
            {
                if (ResourceManager.instance.equippedC == ResourceManager.instance.oldPrimary)
                    ResourceManager.instance.oldPrimary.equipped = false;

                characters[index].equipped = true;
                ResourceManager.instance.equippedC = characters[index];
            }
#pragma warning restore CS0252 // Possible unintended reference comparison; left hand side needs cast



            ResourceManager.instance.equippedC.trial = true;
            ResourceManager.instance.equippedC.trialUsed = false;
            Debug.Log("Now on trial");

            // The trial's reset value comes from the robot, and exitTime is set to now, so both
            // are saved together below.
            ResourceManager.instance.trialReset = ResourceManager.instance.equippedC.trialReset;
            ResourceManager.instance.exitTime = Convert.ToString(DateTime.Now);

            // Saving trial

            ResourceManager.instance.saveData();

            // Yields once so the method can run as a coroutine; all the work above happens in its
            // first step.
            yield return null;
        }
    }

    public void SceneChanger(string _scene)
    {
        SceneManager.LoadScene(_scene);
    }
}
