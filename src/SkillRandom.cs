/*
 * Shows a slot-machine style skill pick. On every enable it sets the child animator's speed by
 * skillSort (1, 0.9 or 0.8), starts "Run", and Init gathers the animator's child Images. Init also
 * builds a 1–18 id map from ConfigManager once and loads one sprite per icon from Resources "UI/"
 * + iconName. Each slot then gets a random sprite, and id ends as the config id of the last slot,
 * which carries the Button. Clicking that button passes id as bulletID to LanPlayer or Player,
 * chosen by Quit's isRJ, and clears that player's skillShow.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class SkillRandom : MonoBehaviour
{
    /// <summary>
    /// Selects the animator speed and which of the first three icons the first showing forces.
    /// </summary>
    public SkillSort skillSort;
    public Sprite[] imageSprites;
    public Animator anim;
    public Image[] skillImages;
    public int[] skillIconId;
    public Button skillButton;
    /// <summary>
    /// Keys 1–18 equal each iconID. The map is filled only once, because Add throws on a repeated
    /// key.
    /// </summary>
    Dictionary<int, ConfigManager.ConfigSkillIcon> configSkill = new Dictionary<int, ConfigManager.ConfigSkillIcon>();
    /// <summary>
    /// Guards the one-time map fill and the forced first pick, and is cleared at the end of the
    /// first ShowUI.
    /// </summary>
    public bool isFirst = true;
    public bool isDown;
    /// <summary>
    /// 1-based config id of the icon on the button slot, read by the click listener.
    /// </summary>
    public int id;

    void Start()
    {

    }
    public void OnEnable()
    {
        // The Animator sits on the first child, and its own children are the slot Images.
        anim = transform.GetChild(0).GetComponent<Animator>();
        switch (skillSort)
        {
            case SkillSort.SkillImage1:
                anim.speed = 1;
                break;
            case SkillSort.SKillImage2:
                anim.speed = 0.9f;
                break;
            case SkillSort.SKillImage3:
                anim.speed = 0.8f;
                break;
            default:
                break;
        }
        // Runs on every enable, so each re-enable rolls the slots again.
        anim.SetBool("Run", true);
        Init();
    }
    IEnumerator SetSkillActive(float _time)
    {
        yield return new WaitForSeconds(_time);
    }
    public void Init()
    {

        // Every child must have an Image, and the last one must also carry a Button.
        float skillCount = anim.gameObject.transform.childCount;
        skillImages = new Image[(int)skillCount];
        imageSprites = new Sprite[ConfigManager.getInstance.configSkillIcon.Length];
        for (int i = 0; i < skillCount; i++)
        {
            skillImages[i] = anim.transform.GetChild(i).GetComponent<Image>();
        }
        if (isFirst)
        {

            for (int i = 1; i < ConfigManager.getInstance.configSkillIcon.Length + 1; i++)
            {
                var configSkil = ConfigManager.getInstance.GetConfigSkillIconId(i);

                configSkill.Add(i, configSkil);
            }

        }

    
        // The button is the last slot, whose sprite is set by ShowUI's final roll.
        skillButton = skillImages[skillImages.Length - 1].GetComponent<Button>();

        ShowUI();

    }
    private void ShowUI()
    {
        for (int i = 0; i < imageSprites.Length; i++)
        {
            // Sprite i is icon id i+1. Resources.Load returns null if no sprite exists at that
            // path.
            imageSprites[i] = Resources.Load<Sprite>("UI/" + configSkill[i + 1].iconName);
        }
        for (int i = 0; i < skillImages.Length; i++)
        {
            // Rolls 0..17, and a roll below 9 is redrawn once. Each low index therefore has a 1/36
            // chance, while each index 9–17 has 3/36.
            id = Random.Range(0, imageSprites.Length);
            if (id < 9)
            {
                id = Random.Range(0, imageSprites.Length);
            }
            skillImages[i].sprite = imageSprites[id];
        }
        // After the loop, id is the sprite index of the last slot, and +1 turns it into a config
        // id. For example, a final roll of 11 shows the "Ramge" icon and sets id to 12.
        id++;

        if (isFirst)
        {
            for (int i = 0; i < 3; i++)
            {
                imageSprites[i] = Resources.Load<Sprite>("UI/" + configSkill[i + 1].iconName);
            }
            // On the first showing, overrides slot 6 (so at least 7 slots are needed) with Arrow,
            // Axe or Dumbbell and sets id to 1, 2 or 3.
            switch (skillSort)
            {
                case SkillSort.SkillImage1:
                    skillImages[6].sprite = imageSprites[0];
                    id = 1;
                    break;
                case SkillSort.SKillImage2:
                    skillImages[6].sprite = imageSprites[1];
                    id = 2;
                    break;
                case SkillSort.SKillImage3:
                    skillImages[6].sprite = imageSprites[2];
                    id = 3;
                    break;
                default:
                    break;
            }
            isFirst = false;

        }


        // The listener reads the id field at click time, so it uses the latest spin result. The
        // listener of an earlier showing is dropped first.
        skillButton.onClick.RemoveAllListeners();
        skillButton.onClick.AddListener(delegate() {

            // Sends the id to LanPlayer when isRJ is true and to Player otherwise, so the matching
            // _instance must exist.
            if (Quit._instance.isRJ)
            {
                LanPlayer._instance.bulletID = id;
            }
            else
            {
                Player._instance.bulletID = id;
            }
            // Id 16 is the Muzzle icon, and picking it adds one to shootCount per click.
            if (id == 16 && !isDown)
            {
                if (Quit._instance.isRJ)
                {
                    LanPlayer._instance.shootCount++;
                }
                else
                {
                    Player._instance.shootCount++;
                }
                
                isDown = true;
            }
             
                isDown = false;
            
            
            // Clears skillShow on the same player type that received the bullet id.
            if (Quit._instance.isRJ)
            {
                LanPlayer._instance.skillShow = false;
          }
            else
            {
                Player._instance.skillShow = false;
            }
         
        });
    }
    void Update()
    {

    }
}
