/*
 * Builds layered pixel-art characters by choosing one sprite from Inspector-assigned lists for
 * each layer: body, eyes, hair, facial hair, ears or horns, outfit, helmet, cloak and mask.
 * Generate first copies every UI control into fields, then runs the layer setters in a fixed
 * order, because later setters read state left by earlier ones. That state covers gender and race
 * from the body, the shared hair color roll, ear and horn presence, and the helmet kind and index
 * that the cloak and mask consult. A camera renders the layers into its target texture, which is
 * read back, has its background color made transparent, shown as a preview, and cut into twelve
 * walk frames that LateUpdate cycles. Export repeats generate and capture to write numbered PNG
 * files into an Exported folder, and ExportCurrent saves the character on screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every public sprite list and UI reference is used without a null check, from Awake and Start
/// onward, so each must be assigned in the Inspector before the scene starts.
/// </summary>
public class GeneratorMain : MonoBehaviour
{

    /// <summary>
    /// Move adds this step to currentFrame on each animation tick and flips its sign at either end
    /// of a direction's three frames, so the frames play back and forth.
    /// </summary>
    private int currentMovement = 1; //1 goes forward, -1 goes backward


    /// <summary>
    /// Seconds built up since the last frame change; Move sets it back to zero once it passes
    /// 0.125, which gives about eight frame steps per second.
    /// </summary>
    float updateTimer = 0f;
    /// <summary>
    /// Index into previewSprites of the frame on screen; after Move's bounce check it stays between
    /// currentDirection * 3 and currentDirection * 3 + 2.
    /// </summary>
    int currentFrame;
    /// <summary>
    /// UpdateDirectionToggle cycles this value, and LateUpdate turns it into a first-frame offset
    /// of 0, 3, 6 or 9.
    /// </summary>
    int currentDirection = 0;     //0 = up, 1 = right, 2 = down 3 = left


    /// <summary>
    /// Number prefixed to the next single-export file name; Capture increments it after each single
    /// save, and BatchUpdate reads it back from its input field on every Generate.
    /// </summary>
    [HideInInspector]
    public int singleExportNumber = 0;

    /// <summary>
    /// Each max value in this group serves twice, as the slider's maximum and as the random
    /// sentinel: a slider at its top means pick randomly, so fixed choices run from 0 to max minus
    /// 1.
    /// </summary>
    int maxHairNumber = 19;
    /// <summary>
    /// SetCloak also uses this as the exclusive upper bound of its random roll, so random cloaks
    /// are drawn from indices 0 to 28.
    /// </summary>
    int maxCloakNumber = 29;
    int maxOutfitColor = 16;
    int maxHornColor = 3;
    int maxHelmetColor = 29;
    /// <summary>
    /// SetMask rolls Range(0, 3), so random masks come only from indices 0 to 2, while a slider at
    /// 3 means random.
    /// </summary>
    int maxMaskColor = 3;

    /// <summary>
    /// Number of characters ExportProcess generates and saves; BatchUpdate overwrites it from the
    /// export field on every Generate, including each one inside the export loop.
    /// </summary>
    public int NumbersToGenerate = 1;

    /// <summary>
    /// Random exists only as a setting; SetBody always resolves currentGender to Male or Female.
    /// </summary>
    public enum GenderChoice { Random, Female, Male }
    public GenderChoice gender = GenderChoice.Random;
    /// <summary>
    /// Gender resolved by SetBody for the current character; every later setter reads this field
    /// rather than gender.
    /// </summary>
    GenderChoice currentGender = GenderChoice.Random;
    /// <summary>
    /// After Random, the values Dark to Vampire line up with body list indices 0 to 5, and SetBody
    /// turns a random body index i into race i + 1; NumberOfTypes is never chosen by the code.
    /// </summary>
    public enum RaceChoice { Random, Dark, DarkElf, Light, Medium, Orc, Vampire, NumberOfTypes }
    public RaceChoice race = RaceChoice.Random;
    /// <summary>
    /// Race of the current character, set in SetBody and read by SetEyes for orc eyes and by SetEar
    /// and SetHorn.
    /// </summary>
    public RaceChoice selectedRace = RaceChoice.Random;
    /// <summary>
    /// Black to White follow the same order as the 0 to 7 roll in SetEyes.
    /// </summary>
    public enum EyeColorChoice { Random, Black, Blue, Brown, Gold, Green, Purple, Red, White }
    public EyeColorChoice eyeColor = EyeColorChoice.Random;
    /// <summary>
    /// Percent chance, 0 to 100, that SetEyes shows the second sprite of the chosen eye list
    /// instead of the first.
    /// </summary>
    public int eyeScarChance = 0;
    /// <summary>
    /// Auburn to White match hairRNG values 0 to 12, so each color's enum value minus one equals
    /// the roll that picks the same color.
    /// </summary>
    public enum HairColorChoice { Random, Auburn, Black, Blonde, DarkBrown, DarkRed, Gold, LightBrown, Orange, Pink, Red, Silver, Teal, White, NumberOfTypes }
    public HairColorChoice hairColor = HairColorChoice.Random;
    /// <summary>
    /// Color roll shared by SetHair, SetFacialHair and SetEar, so beard and ears match the hair; 99
    /// matches no branch, which leaves only the hairColor tests to pick a list.
    /// </summary>
    int hairRNG = 99;

    //This is where we get our hair text
    Text hairText;
    /// <summary>
    /// //////////Facial Hair
    /// </summary>
    public int facialHairchance = 0;


    /// <summary>
    /// Ear Options
    /// </summary>
    public enum EarChoice { Random, One, Two, Three, Four, Elf, NumberOfTypes }
    /// <summary>
    /// One to Four select ear index 0 to 3 from the color-matched list and Elf selects index 4;
    /// Random rolls among the first four.
    /// </summary>
    public EarChoice earType = EarChoice.Random;
    /// <summary>
    /// Percent chance that SetEar draws ears.
    /// </summary>
    public int earChance = 0;
    /// <summary>
    /// True when SetFemaleHair settles on style index 10; SetHelmet then uses the alternate
    /// headband list.
    /// </summary>
    bool headBandGirl = false;
    /// <summary>
    /// Set by SetEar when ears are drawn; while it holds, SetHorn adds no horns and SetHelmet
    /// refuses closed helmets.
    /// </summary>
    bool earPresent = false;


    /// <summary>
    /// //Chance for cloak
    /// </summary>
    public int cloakType = 0;
    /// <summary>
    /// Percent chance that SetCloak draws a cloak; 0 skips the roll and means no cloak.
    /// </summary>
    public int cloakChance = 0;
    /// <summary>
    /// Percent chance that the cloak takes the helmet's sprite index, so the two share a color
    /// number; SetCloak applies it.
    /// </summary>
    public int cloakLinkToHelm = 0;

    //This is where we get our cloak text
    Text cloakText;

    /// <summary>
    /// Outfit Options
    /// </summary>
    public enum OutfitChoice { Random, Armor, Brawler, Villager, Noble, Robes, Rogue, Berserker, Caster, Strider, Tribal, NumberOfTypes }
    /// <summary>
    /// Armor to Tribal match the 0 to 9 roll in SetOutfit.
    /// </summary>
    public OutfitChoice outfitChoice = OutfitChoice.Random;


    /// <summary>
    /// //Horn options
    /// </summary>
    public enum HornChoice { Random, Demon, Ox, Short, NumberOfTypes }
    /// <summary>
    /// A fixed choice selects only that horn list; Random uses the 0 to 2 roll in SetHorn.
    /// </summary>
    public HornChoice hornChoice = HornChoice.Random;
    /// <summary>
    /// Percent chance that SetHorn draws horns when no ears are present.
    /// </summary>
    public int hornChance = 0;
    /// <summary>
    /// Set by SetHorn when horns are drawn; SetHelmet reads it, which only works because SetHorn
    /// runs first in Generate.
    /// </summary>
    bool hornPresent = false;


    //helmet
    public enum HelmetChoice { Random, Horned, Knight, Lord, Soldier, Bandana, Headband, Turban, Bowler, LongHat, WizardHat, Circlet, Monarch, Prince, NumberOfTypes }
    public HelmetChoice helmetChoice = HelmetChoice.Random;
    /// <summary>
    /// Percent chance that SetHelmet draws any headwear.
    /// </summary>
    public int helmetChance = 0;
    /// <summary>
    /// Percent chance that a closed helmet also swaps the outfit for the armor sprite at the
    /// helmet's index.
    /// </summary>
    public int chanceToForceSyncArmor = 0;
    /// <summary>
    /// Helmet sprite index offered to SetCloak as the link target, or 99 for no link; SetHelmet
    /// writes it and SetCloak may overwrite it with 99.
    /// </summary>
    int helmChosen = 0;
    /// <summary>
    /// True while a closed helmet is worn; SetCloak then drops the link and SetMask draws no mask.
    /// </summary>
    bool usingHelmet = false;
    /// <summary>
    /// Kind of headwear drawn, or NumberOfTypes for none; SetCloak drops the link for Bowler,
    /// LongHat and WizardHat.
    /// </summary>
    HelmetChoice helmFormChosen = HelmetChoice.NumberOfTypes;


    /// <summary>
    /// Mask chance
    /// </summary>
    public int maskChance = 0;


    //SPRITES----------------------------------------------------------------------------------------------------------------------
    //Render targets for each layer of our character
    public SpriteRenderer bodySprite, eyeSprite, hairSprite, facialHairSprite, earSprite, frontCloakSprite, backCloakSprite, outfitSprite, helmetSprite, maskSprite;

    //Lists containing all the possible styles to equip to our character. we draw a random one of each from these to generate a character
    /// Body
    public List<Sprite> maleBody, femaleBody;
    //Eye
    public List<Sprite> blackEyes, blueEyes, brownEyes, goldEyes, greenEyes, purpleEyes, redEyes, whiteEyes, orcEyes;
    //Hairs
    public List<Sprite> auburnHairFemale, blackHairFemale, blondeHairFemale, darkBrownHairFemale, darkRedHairFemale, goldHairFemale, lightBrownHairFemale, orangeHairFemale,
                        pinkHairFemale, redHairFemale, silverHairFemale, tealHairFemale, whiteHairFemale, auburnHairMale, blackHairMale, blondeHairMale, darkBrownHairMale,
                        goldHairMale, lightBrownHairMale, orangeHairMale, silverHairMale, whiteHairMale;
    //Facial Hair
    public List<Sprite> auburnFacialHairMale, blackFacialHairMale, blondeFacialHairMale, darkBrownFacialHairMale, goldFacialHairMale, lightBrownFacialHairMale, orangeFacialHairMale,
    silverFacialHairMale, whiteFacialHairMale;
    //Ears
    public List<Sprite> auburnEar, blackEar, blondeEar, darkBrownEar, darkRedEar, goldEar, lightBrownEar, orangeEar,
                        pinkEar, redEar, silverEar, tealEar, whiteEar, pointyEar;
    //Cloak
    public List<Sprite> cloakBackFemale, cloakFrontFemale, cloakBackMale, cloakFrontMale;
    //Outfit
    public List<Sprite> outfitArmorMale, outfitBrawlerMale, outfitVillagerMale, outfitNobleMale, outfitRobesMale, outfitRogueMale, outfitBerserkerMale, outfitCasterMale, outfitStriderMale, outfitTribalMale,
                        outfitArmorFemale, outfitBrawlerFemale, outfitVillagerFemale, outfitNobleFemale, outfitRobesFemale, outfitRogueFemale, outfitBerserkerFemale, outfitCasterFemale, outfitStriderFemale, outfitTribalFemale;
    //Horns
    public List<Sprite> hornDemon, hornOx, hornShort;
    //Helmet
    public List<Sprite> hornedHelmet, knightHelmet, lordHelmet, soldierHelmet, bandanaHelmet, headBandHelmet, headBandHelmet2, turbanHelmet, bowlerHelmet, longHatHelmet, wizardHatHelmet, circletHelmet, monarchHelmet, princeHelmet;

    //Generate 
    public List<Sprite> previewSprites = new List<Sprite>();

    //Mask
    public List<Sprite> faceMask;




    /// <summary>
    /// Edit variables
    /// </summary>
    public Camera cameraMain;
    /// <summary>
    /// Index of the character being exported, also used as its file name in batch mode.
    /// </summary>
    int fileCounter;
    /// <summary>
    /// UI image that displays the latest texture built by UpdatePreview.
    /// </summary>
    public RawImage previewImage;
    /// <summary>
    /// Texture from the last UpdatePreview; each call destroys it and makes a new one, and every
    /// preview frame sprite is cut from it.
    /// </summary>
    public Texture2D previousImage;
    /// <summary>
    /// Renderer that shows one frame of previewSprites at a time.
    /// </summary>
    public SpriteRenderer animPreview;


    /// <summary>
    /// Each type field here holds its max constant for random or a fixed sprite index; Start
    /// replaces the 99 start values with the max constants.
    /// </summary>
    [Header("UI Numbers")]
    public int forceHairType = 99;
    public int outfitType = 99;
    public int hornType = 99;
    public int helmetType = 99;
    public int maskType = 99;

    //UI elements
    public InputField NumbersToExport, SingleExportNumber;
    public Dropdown genderDropdown, raceDropDown, eyeColorDropDown;
    public InputField EyeScarChance;
    public Dropdown hairColorDropDown;
    public Slider forceHairTypeSlider;
    public InputField facialHairChanceInput;
    public Dropdown earTypeDropDown;
    public InputField earChanceInput;
    public Slider cloakTypeSlider;
    public InputField cloakChanceInput;
    public InputField CloakHelmLinkInput;
    public Dropdown outfitChoiceDropdown;
    public Slider outfitColorSlider;
    public Dropdown hornChoiceDropdown;
    public InputField hornChanceInput;
    public Slider hornColorSlider;
    public Dropdown helmetChoiceDropdown;
    public InputField helmetChanceInput;
    public Slider helmetColorSlider;
    public InputField helmetArmorSyncInput;
    public InputField maskChanceInput;
    public Slider maskColorSlider;

    //Ui Number Texts
    Text outfitColorText, hornColorText, helmetColorText, maskColorText;

    /// <summary>
    /// Awake runs before Start, which writes to these labels, so they are cached here;
    /// Transform.Find returns null when a child named Text is missing, and the GetComponent call
    /// would then throw.
    /// </summary>
    void Awake()
    {
        //Here we get our text elements and cache them
        hairText = forceHairTypeSlider.transform.Find("Text").GetComponent<Text>();
        cloakText = cloakTypeSlider.transform.Find("Text").GetComponent<Text>();

        //Color text
        outfitColorText = outfitColorSlider.transform.Find("Text").GetComponent<Text>();
        hornColorText = hornColorSlider.transform.Find("Text").GetComponent<Text>();
        helmetColorText = helmetColorSlider.transform.Find("Text").GetComponent<Text>();
        maskColorText = maskColorSlider.transform.Find("Text").GetComponent<Text>();
    }

    // Use this for initialization
    void Start()
    {
        //Setting the max values
        forceHairTypeSlider.maxValue = maxHairNumber;
        // Putting each slider at its maximum starts every type choice on random.
        forceHairTypeSlider.value = maxHairNumber;
        forceHairType = maxHairNumber;

        cloakTypeSlider.maxValue = maxCloakNumber;
        cloakTypeSlider.value = maxCloakNumber;
        cloakType = maxCloakNumber;

        outfitColorSlider.maxValue = maxOutfitColor;
        outfitColorSlider.value = maxOutfitColor;
        outfitType = maxOutfitColor;

        hornColorSlider.maxValue = maxHornColor;
        hornColorSlider.value = maxHornColor;
        hornType = maxHornColor;

        helmetColorSlider.maxValue = maxHelmetColor;
        helmetColorSlider.value = maxHelmetColor;
        helmetType = maxHelmetColor;

        maskColorSlider.maxValue = maxMaskColor;
        maskColorSlider.value = maxMaskColor;
        maskType = maxMaskColor;


        // Labels are set from the slider values just assigned, so they read Random from the first
        // frame.
        UpdateHairTypeText();
        UpdateCloakColorText();
        UpdateOutfitColorText();
        UpdateHornColorText();
        UpdateHelmetColorText();
        UpdateMaskColorText();

        // Renders whatever the layer renderers hold at startup, so the preview and the twelve
        // animation frames exist before the first Generate; previewSprites starts empty, and Move
        // would otherwise index into an empty list.
        UpdatePreview();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Time builds up every frame; Move decides whether enough has passed to change frame.
        updateTimer += Time.deltaTime;


        // The direction picks the first of its three frames: up starts at 0, right at 3, down at 6
        // and left at 9.
        switch (currentDirection)
        {
            case 0:
                Move(0);
                break;
            case 1:
                Move(3);
                break;
            case 2:
                Move(6);
                break;
            case 3:
                Move(9);
                break;
        }
    }

    /// <summary>
    /// Moves the frame by currentMovement and, on stepping past either end of adjustment to
    /// adjustment + 2, flips the direction and steps back two. Example with adjustment 3, frame 5
    /// and movement +1: the frame becomes 6, which is above 5, so movement turns to -1 and the
    /// frame to 4, giving 3, 4, 5, 4, 3, 4.
    /// </summary>
    void Move(int adjustment)
    {

        if (updateTimer > 0.125f)
        {
            // Setting zero rather than subtracting drops any surplus time, so a long frame still
            // advances only one step.
            updateTimer = 0;
            currentFrame += currentMovement;
            if (currentFrame > 2 + adjustment || currentFrame < 0 + adjustment)
            {
                currentMovement *= -1;
                currentFrame += (currentMovement * 2);
            }


            // previewSprites must hold all twelve frames, which UpdatePreview builds.
            animPreview.sprite = previewSprites[currentFrame];
        }
    }

    /// <summary>
    /// Cycles up, right, down, left and back to up, restarting at the first frame of the new row
    /// with forward motion so Move's bounce check stays within that row.
    /// </summary>
    public void UpdateDirectionToggle()
    {
        currentDirection++;
        currentMovement = 1;

        if (currentDirection > 3)
        {
            currentDirection = 0;
        }

        currentFrame = currentDirection * 3;

        UnityEngine.Debug.Log(currentDirection);
    }

    /// <summary>
    /// BatchUpdate comes first so every setter sees the current UI. Then SetBody sets gender and
    /// race for all the others, SetHair sets the color roll and the headband flag, and SetEar sets
    /// ear presence before SetHorn and SetHelmet. SetHelmet must follow SetHair and SetOutfit,
    /// because it can clear the hair and replace the outfit, and it must precede SetCloak and
    /// SetMask, which read its helmet state.
    /// </summary>
    public void Generate()
    {
        // Input fields are read with int.Parse, so text that is not an integer throws a
        // FormatException and no setter runs.
        BatchUpdate();

        SetBody();
        SetEyes();
        SetHair();
        SetFacialHair();
        SetEar();
        SetOutfit();
        SetHorn();
        SetHelmet();
        SetCloak();
        SetMask();

        UpdatePreview();
    }

    public void UpdatePreview()
    {
        // Each call allocates a new texture, so the previous one is destroyed first; the frame
        // sprites built from it are destroyed further down.
        if (previousImage != null)
        {
            Destroy(previousImage);
        }

        // Pixels that match the background color exactly in all four channels become transparent
        // white; any pixel differing in one channel keeps its color.
        Color32 newColor = new Color32(255, 255, 255, 0);
        Color32 backgroundColor = new Color32(234, 54, 128, 255);

        // ReadPixels copies from whichever render texture is active, so the camera's target is
        // made active and the previous one is restored afterwards.
        RenderTexture currentRenderTexture = RenderTexture.active;

        RenderTexture.active = cameraMain.targetTexture;
        cameraMain.Render();
        // The texture takes the size of the camera's target texture, which therefore has to be
        // assigned.
        previousImage = new Texture2D(cameraMain.targetTexture.width, cameraMain.targetTexture.height);
        previousImage.ReadPixels(new Rect(0, 0, cameraMain.targetTexture.width, cameraMain.targetTexture.height), 0, 0);
        // Point filtering keeps the pixel art sharp when the preview is scaled.
        previousImage.filterMode = FilterMode.Point;


        Color32[] texturePixels = previousImage.GetPixels32();

        for (int i = 0; i < texturePixels.Length; i++)
        {
            if (texturePixels[i].Equals(backgroundColor))
            {
                texturePixels[i] = newColor;
            }
        }


        RenderTexture.active = currentRenderTexture;

        previousImage.SetPixels32(texturePixels);
        // Apply uploads the edited pixel array to the GPU; without it the displayed texture would
        // not hold the transparent background.
        previousImage.Apply();

        previewImage.texture = previousImage;


        /// Generate Anim Preview Sprites List
        for (int i = 0; i < previewSprites.Count; i++)
        {
            // Frames from the last call reference the texture destroyed above, so they are
            // released before the list is rebuilt.
            Destroy(previewSprites[i]);
        }
        previewSprites = new List<Sprite>();

        // Cuts twelve 16 by 20 pixel frames, three per row across four rows, with texture
        // coordinates counting up from the bottom-left. Example: y = 7 gives column 7 % 3 = 1 and
        // row floor(7 / 3) = 2, so the rect starts at x 16, y 40. Row r holds frames 3r to 3r + 2,
        // the grouping Move and currentDirection rely on.
        for (int y = 0; y < 12; y++)
        {
            //From the source Image collect the flipbook frame 
            float xCoord = (y % 3) * 16;
            float yCoord = Mathf.Floor((y / 3f)) * 20;

            int sizeX = 16;
            int sizeY = 20;

            // Pivot at the frame's center with 32 pixels per world unit; the render texture must
            // be at least 48 by 80 pixels for all twelve rects to fall inside it.
            previewSprites.Add(Sprite.Create(previousImage, new Rect(xCoord, yCoord, sizeX, sizeY), Vector2.one * 0.5f, 32.0f));
        }
    }

    public void Export()
    {
        // Runs as a coroutine so each character gets a frame between generating and capturing.
        StartCoroutine(ExportProcess());
    }

    public void ExportCurrent()
    {
        // Also a coroutine; it waits one frame, then captures without generating.
        StartCoroutine(ExportCurrentProcess());
    }

    /// <summary>
    /// Functional methods
    /// </summary>

    public void SetBody()
    {
        // Random gender is resolved first, and every other setter reads currentGender rather than
        // gender.
        List<Sprite> finalList = new List<Sprite>();

        if (gender == GenderChoice.Random)
        {
            // With int bounds, Range excludes the upper bound, so this returns 0 or 1.
            int genderChoice = UnityEngine.Random.Range(0, 2);
            if (genderChoice == 0)
            {
                currentGender = GenderChoice.Male;
            }
            else
            {
                currentGender = GenderChoice.Female;
            }
        }
        else
        {
            currentGender = gender;
        }


        // currentGender is Male or Female at this point, so exactly one body list is added.
        if (currentGender == GenderChoice.Random || currentGender == GenderChoice.Male)
        {
            finalList.AddRange(maleBody);
        }
        if (currentGender == GenderChoice.Random || currentGender == GenderChoice.Female)
        {
            finalList.AddRange(femaleBody);
        }

        // The random index also fixes the race: index i becomes race i + 1, so entries 0 to 5 of
        // each body list must run Dark, DarkElf, Light, Medium, Orc, Vampire. Example: index 4
        // gives (RaceChoice)5, which is Orc.
        int index = UnityEngine.Random.Range(0, finalList.Count);
        bodySprite.sprite = finalList[index];
        selectedRace = (RaceChoice)index + 1;

        // A fixed race overrides the random pick with the body at that race's fixed position in
        // the gender's list.
        if (race != RaceChoice.Random)
        {
            switch (race)
            {
                case RaceChoice.Dark:
                    selectedRace = RaceChoice.Dark;
                    bodySprite.sprite = finalList[0];
                    break;
                case RaceChoice.DarkElf:
                    selectedRace = RaceChoice.DarkElf;
                    bodySprite.sprite = finalList[1];
                    break;
                case RaceChoice.Light:
                    selectedRace = RaceChoice.Light;
                    bodySprite.sprite = finalList[2];
                    break;
                case RaceChoice.Medium:
                    selectedRace = RaceChoice.Medium;
                    bodySprite.sprite = finalList[3];
                    break;
                case RaceChoice.Orc:
                    selectedRace = RaceChoice.Orc;
                    bodySprite.sprite = finalList[4];
                    break;
                case RaceChoice.Vampire:
                    selectedRace = RaceChoice.Vampire;
                    bodySprite.sprite = finalList[5];
                    break;
            }
        }
    }

    /// <summary>
    /// Picks an eye list by color, or by an even 0 to 7 roll for Random, then shows sprite 0 plain
    /// or sprite 1 scarred; every eye list needs two entries once scars can occur.
    /// </summary>
    public void SetEyes()
    {
        bool hasScar = false;


        // A chance of 0 skips the roll; the roll runs 0 to 99, so 100 always scars and 50 scars
        // about half the time.
        if (eyeScarChance != 0)
        {
            if (UnityEngine.Random.Range(0, 100) < eyeScarChance)
            {
                hasScar = true;
            }
            else
            {
                hasScar = false;
            }
        }

        List<Sprite> finalList = new List<Sprite>();

        switch (eyeColor)
        {
            case EyeColorChoice.Black:
                finalList = blackEyes;
                break;
            case EyeColorChoice.Blue:
                finalList = blueEyes;
                break;
            case EyeColorChoice.Brown:
                finalList = brownEyes;
                break;
            case EyeColorChoice.Gold:
                finalList = goldEyes;
                break;
            case EyeColorChoice.Green:
                finalList = greenEyes;
                break;
            case EyeColorChoice.Purple:
                finalList = purpleEyes;
                break;
            case EyeColorChoice.Red:
                finalList = redEyes;
                break;
            case EyeColorChoice.White:
                finalList = whiteEyes;
                break;
            case EyeColorChoice.Random:
                int index = UnityEngine.Random.Range(0, 8);
                switch (index)
                {
                    case 0:
                        finalList = blackEyes;
                        break;
                    case 1:
                        finalList = blueEyes;
                        break;
                    case 2:
                        finalList = brownEyes;
                        break;
                    case 3:
                        finalList = goldEyes;
                        break;
                    case 4:
                        finalList = greenEyes;
                        break;
                    case 5:
                        finalList = purpleEyes;
                        break;
                    case 6:
                        finalList = redEyes;
                        break;
                    case 7:
                        finalList = whiteEyes;
                        break;
                }
                break;
        }

        // Orc race overrides any color choice, so the orc list also needs its scarred second
        // entry.
        if (selectedRace == RaceChoice.Orc)
        {
            finalList = orcEyes;
        }

        if (!hasScar)
        {
            eyeSprite.sprite = finalList[0];
        }
        else
        {
            eyeSprite.sprite = finalList[1];
        }
    }

    /// <summary>
    /// Resets headBandGirl, then rolls a shared color only for Random; a fixed color leaves hairRNG
    /// at 99 so only the hairColor tests match.
    /// </summary>
    public void SetHair()
    {
        headBandGirl = false;
        hairRNG = 99;
        if (hairColor == HairColorChoice.Random)
        {
            // 0 to 12, one value for each color from Auburn to White.
            hairRNG = UnityEngine.Random.Range(0, 13);
        }


        // Anything not Male, which after SetBody means Female, takes the female lists.
        if (currentGender == GenderChoice.Male)
        {
            SetMaleHair();
        }
        else
        {
            SetFemaleHair();
        }
    }

    public void SetFemaleHair()
    {


        // When reached through SetHair, exactly one branch matches: either hairColor is fixed and
        // hairRNG is 99, or hairColor is Random and hairRNG holds one roll, so finalList holds the
        // styles of a single color.
        List<Sprite> finalList = new List<Sprite>();
        if (hairColor == HairColorChoice.Auburn || hairRNG == 0)
        {
            finalList.AddRange(auburnHairFemale);
        }
        if (hairColor == HairColorChoice.Black || hairRNG == 1)
        {
            finalList.AddRange(blackHairFemale);
        }
        if (hairColor == HairColorChoice.Blonde || hairRNG == 2)
        {
            finalList.AddRange(blondeHairFemale);
        }
        if (hairColor == HairColorChoice.DarkBrown || hairRNG == 3)
        {
            finalList.AddRange(darkBrownHairFemale);
        }
        if (hairColor == HairColorChoice.DarkRed || hairRNG == 4)
        {
            finalList.AddRange(darkRedHairFemale);
        }
        if (hairColor == HairColorChoice.Gold || hairRNG == 5)
        {
            finalList.AddRange(goldHairFemale);
        }
        if (hairColor == HairColorChoice.LightBrown || hairRNG == 6)
        {
            finalList.AddRange(lightBrownHairFemale);
        }
        if (hairColor == HairColorChoice.Orange || hairRNG == 7)
        {
            finalList.AddRange(orangeHairFemale);
        }
        if (hairColor == HairColorChoice.Pink || hairRNG == 8)
        {
            finalList.AddRange(pinkHairFemale);
        }
        if (hairColor == HairColorChoice.Red || hairRNG == 9)
        {
            finalList.AddRange(redHairFemale);
        }
        if (hairColor == HairColorChoice.Silver || hairRNG == 10)
        {
            finalList.AddRange(silverHairFemale);
        }
        if (hairColor == HairColorChoice.Teal || hairRNG == 11)
        {
            finalList.AddRange(tealHairFemale);
        }
        if (hairColor == HairColorChoice.White || hairRNG == 12)
        {
            finalList.AddRange(whiteHairFemale);
        }



        // A random style is set first, and a forced type replaces it below.
        int index = UnityEngine.Random.Range(0, finalList.Count);
        hairSprite.sprite = finalList[index];

        // forceHairType equal to maxHairNumber (19) means random; a forced index past the end of
        // the color's list clears the hair sprite and sets index back to 0, so the character shows
        // no hair.
        if (forceHairType != maxHairNumber)
        {
            index = forceHairType;
            if (forceHairType < finalList.Count)
            {
                hairSprite.sprite = finalList[index];
            }
            else
            {
                index = 0;
                hairSprite.sprite = null;
            }
        }

        // Index 10 from a random or forced pick makes SetHelmet use headBandHelmet2; the cleared
        // case sets index to 0, so it never counts.
        headBandGirl = index == 10 && currentGender == GenderChoice.Female;
    }

    public void SetMaleHair()
    {
        // Follows the female selection over male lists; colors without a male list borrow one,
        // with DarkRed using dark brown, Pink black, Red auburn and Teal silver, the same
        // substitutions SetFacialHair and SetEar make for males.
        List<Sprite> finalList = new List<Sprite>();
        if (hairColor == HairColorChoice.Auburn || hairRNG == 0)
        {
            finalList.AddRange(auburnHairMale);
        }
        if (hairColor == HairColorChoice.Black || hairRNG == 1)
        {
            finalList.AddRange(blackHairMale);
        }
        if (hairColor == HairColorChoice.Blonde || hairRNG == 2)
        {
            finalList.AddRange(blondeHairMale);
        }
        if (hairColor == HairColorChoice.DarkBrown || hairRNG == 3)
        {
            finalList.AddRange(darkBrownHairMale);
        }
        if (hairColor == HairColorChoice.DarkRed || hairRNG == 4)
        {
            finalList.AddRange(darkBrownHairMale);
        }
        if (hairColor == HairColorChoice.Gold || hairRNG == 5)
        {
            finalList.AddRange(goldHairMale);
        }
        if (hairColor == HairColorChoice.LightBrown || hairRNG == 6)
        {
            finalList.AddRange(lightBrownHairMale);
        }
        if (hairColor == HairColorChoice.Orange || hairRNG == 7)
        {
            finalList.AddRange(orangeHairMale);
        }
        if (hairColor == HairColorChoice.Pink || hairRNG == 8)
        {
            finalList.AddRange(blackHairMale);
        }
        if (hairColor == HairColorChoice.Red || hairRNG == 9)
        {
            finalList.AddRange(auburnHairMale);
        }
        if (hairColor == HairColorChoice.Silver || hairRNG == 10)
        {
            finalList.AddRange(silverHairMale);
        }
        if (hairColor == HairColorChoice.Teal || hairRNG == 11)
        {
            finalList.AddRange(silverHairMale);
        }
        if (hairColor == HairColorChoice.White || hairRNG == 12)
        {
            finalList.AddRange(whiteHairMale);
        }




        int index = UnityEngine.Random.Range(0, finalList.Count);
        hairSprite.sprite = finalList[index];

        // Same forced-index rule as the female path; headBandGirl stays false from SetHair.
        if (forceHairType != maxHairNumber)
        {
            index = forceHairType;

            if (forceHairType < finalList.Count)
            {
                hairSprite.sprite = finalList[index];
            }
            else
            {
                index = 0;
                hairSprite.sprite = null;
            }
        }
    }

    void SetFacialHair()
    {
        // A chance of 0 skips the roll, and a miss or a female character clears the sprite so the
        // previous character's beard does not remain.
        bool facialHair = false;

        if (facialHairchance != 0)
        {
            if (UnityEngine.Random.Range(0, 100) < facialHairchance)
            {
                facialHair = true;
            }
            else
            {
                facialHair = false;
            }
        }

        if (!facialHair || currentGender == GenderChoice.Female)
        {
            facialHairSprite.sprite = null;
            return;
        }

        List<Sprite> finalList = new List<Sprite>();

        // Lists follow hairRNG or hairColor so the beard matches the hair color.
        if (hairColor == HairColorChoice.Auburn || hairRNG == 0)
        {
            finalList.AddRange(auburnFacialHairMale);
        }
        if (hairColor == HairColorChoice.Black || hairRNG == 1)
        {
            finalList.AddRange(blackFacialHairMale);
        }
        if (hairColor == HairColorChoice.Blonde || hairRNG == 2)
        {
            finalList.AddRange(blondeFacialHairMale);
        }
        if (hairColor == HairColorChoice.DarkBrown || hairRNG == 3)
        {
            finalList.AddRange(darkBrownFacialHairMale);
        }
        if (hairColor == HairColorChoice.DarkRed || hairRNG == 4)
        {
            finalList.AddRange(darkBrownFacialHairMale);
        }
        if (hairColor == HairColorChoice.Gold || hairRNG == 5)
        {
            finalList.AddRange(goldFacialHairMale);
        }
        if (hairColor == HairColorChoice.LightBrown || hairRNG == 6)
        {
            finalList.AddRange(lightBrownFacialHairMale);
        }
        if (hairColor == HairColorChoice.Orange || hairRNG == 7)
        {
            finalList.AddRange(orangeFacialHairMale);
        }
        if (hairColor == HairColorChoice.Pink || hairRNG == 8)
        {
            finalList.AddRange(blackFacialHairMale);
        }
        if (hairColor == HairColorChoice.Red || hairRNG == 9)
        {
            finalList.AddRange(auburnFacialHairMale);
        }
        if (hairColor == HairColorChoice.Silver || hairRNG == 10)
        {
            finalList.AddRange(silverFacialHairMale);
        }
        if (hairColor == HairColorChoice.Teal || hairRNG == 11)
        {
            finalList.AddRange(silverFacialHairMale);
        }
        if (hairColor == HairColorChoice.White || hairRNG == 12)
        {
            finalList.AddRange(whiteFacialHairMale);
        }


        int index = UnityEngine.Random.Range(0, finalList.Count);
        facialHairSprite.sprite = finalList[index];

    }

    void SetEar()
    {
        // Reset first so a miss leaves SetHorn and SetHelmet free to add horns or a closed helmet.
        earPresent = false;
        bool ears = false;

        if (earChance != 0)
        {
            if (UnityEngine.Random.Range(0, 100) < earChance)
            {
                ears = true;
            }
            else
            {
                ears = false;
            }
        }

        // A miss clears the ear renderer, which SetHorn may then use for horns.
        if (!ears)
        {
            earSprite.sprite = null;
            return;
        }
        List<Sprite> finalList = new List<Sprite>();
        // Set before the race check, so pointy ears also count as present.
        earPresent = true;
        if (hairColor == HairColorChoice.Auburn || hairRNG == 0)
        {
            finalList.AddRange(auburnEar);
        }
        if (hairColor == HairColorChoice.Black || hairRNG == 1)
        {
            finalList.AddRange(blackEar);
        }
        if (hairColor == HairColorChoice.Blonde || hairRNG == 2)
        {
            finalList.AddRange(blondeEar);
        }
        if (hairColor == HairColorChoice.DarkBrown || hairRNG == 3)
        {
            finalList.AddRange(darkBrownEar);
        }
        // Females get their own dark red, pink, red and teal lists, while males get the substitute
        // colors.
        if (hairColor == HairColorChoice.DarkRed || hairRNG == 4)
        {
            if (currentGender == GenderChoice.Female)
            {
                finalList.AddRange(darkRedEar);
            }
            else
            {
                finalList.AddRange(darkBrownEar);
            }
        }
        if (hairColor == HairColorChoice.Gold || hairRNG == 5)
        {
            finalList.AddRange(goldEar);
        }
        if (hairColor == HairColorChoice.LightBrown || hairRNG == 6)
        {
            finalList.AddRange(lightBrownEar);
        }
        if (hairColor == HairColorChoice.Orange || hairRNG == 7)
        {
            finalList.AddRange(orangeEar);
        }
        if (hairColor == HairColorChoice.Pink || hairRNG == 8)
        {
            if (currentGender == GenderChoice.Female)
            {
                finalList.AddRange(pinkEar);
            }
            else
            {
                finalList.AddRange(blackEar);
            }
        }
        if (hairColor == HairColorChoice.Red || hairRNG == 9)
        {
            if (currentGender == GenderChoice.Female)
            {
                finalList.AddRange(redEar);
            }
            else
            {
                finalList.AddRange(auburnEar);
            }
        }
        if (hairColor == HairColorChoice.Silver || hairRNG == 10)
        {
            finalList.AddRange(silverEar);
        }
        if (hairColor == HairColorChoice.Teal || hairRNG == 11)
        {
            if (currentGender == GenderChoice.Female)
            {
                finalList.AddRange(tealEar);
            }
            else
            {
                finalList.AddRange(silverEar);
            }
        }
        if (hairColor == HairColorChoice.White || hairRNG == 12)
        {
            finalList.AddRange(whiteEar);
        }

        // DarkElf, Orc and Vampire use pointyEar at race value minus one: DarkElf 2 gives index 1,
        // Orc 5 gives 4 and Vampire 6 gives 5, so pointyEar needs six entries, and earType is
        // ignored for these races.
        if (selectedRace == RaceChoice.DarkElf || selectedRace == RaceChoice.Orc || selectedRace == RaceChoice.Vampire)
        {
            earSprite.sprite = pointyEar[(int)selectedRace - 1];
            return;
        }


        // Random picks one of the first four styles; a fixed earType maps One to index 0 through
        // Elf to index 4 within the single color's list.
        int index = UnityEngine.Random.Range(0, 4);
        if (earType != EarChoice.Random)
        {
            index = (int)earType - 1;
        }
        earSprite.sprite = finalList[index];
    }

    void SetCloak()
    {
        bool cloak = false;

        // Percent roll as in the other setters: 0 to 99 below cloakChance draws a cloak.
        if (cloakChance != 0)
        {
            if (UnityEngine.Random.Range(0, 100) < cloakChance)
            {
                cloak = true;
            }
            else
            {
                cloak = false;
            }
        }

        // The link holds only when the roll falls below cloakLinkToHelm. A value of 0 skips the
        // roll and never links.
        if (cloakLinkToHelm != 0)
        {
            if (UnityEngine.Random.Range(0, 100) >= cloakLinkToHelm)
            {
                helmChosen = 99;
            }
        }
        else
        {
            helmChosen = 99;
        }

        // A closed helmet, or a bowler, long hat or wizard hat, also cancels the link, so the
        // cloak keeps its own index.
        if (usingHelmet)
        {
            helmChosen = 99;
        }
        if (helmFormChosen == HelmetChoice.Bowler || helmFormChosen == HelmetChoice.LongHat || helmFormChosen == HelmetChoice.WizardHat)
        {
            helmChosen = 99;
        }

        // The link checks run before this return, so helmChosen ends at 99 even when no cloak is
        // drawn.
        if (!cloak)
        {
            backCloakSprite.sprite = null;
            frontCloakSprite.sprite = null;
            return;
        }

        // cloakType equal to maxCloakNumber (29) means random. Range(0, maxCloakNumber) gives
        // 0..28, so each cloak list needs 29 entries, and a forced or linked index must also exist
        // in the cloak lists.
        int index = cloakType;

        if (cloakType == maxCloakNumber)
        {
            index = UnityEngine.Random.Range(0, maxCloakNumber);
        }

        // A surviving link overrides both the forced and the random index with the helmet's sprite
        // index.
        if (helmChosen != 99)
        {
            index = helmChosen;
        }

        // Any gender other than Female takes the male cloak lists.
        if (currentGender == GenderChoice.Female)
        {
            frontCloakSprite.sprite = cloakFrontFemale[index];
            backCloakSprite.sprite = cloakBackFemale[index];
        }
        else
        {
            frontCloakSprite.sprite = cloakFrontMale[index];
            backCloakSprite.sprite = cloakBackMale[index];
        }
    }

    void SetOutfit()
    {

        // 99 matches no roll, so a fixed choice selects only its own list.
        int outfitRng = 99;
        if (outfitChoice == OutfitChoice.Random)
        {
            // One of ten outfits, Armor to Tribal.
            outfitRng = UnityEngine.Random.Range(0, 10);
        }


        List<Sprite> finalList = new List<Sprite>();
        if (outfitChoice == OutfitChoice.Armor || outfitRng == 0)
        {
            if (currentGender == GenderChoice.Male)
            {
                finalList.AddRange(outfitArmorMale);
            }
            else
            {
                finalList.AddRange(outfitArmorFemale);
            }
        }
        if (outfitChoice == OutfitChoice.Brawler || outfitRng == 1)
        {
            if (currentGender == GenderChoice.Male)
            {
                finalList.AddRange(outfitBrawlerMale);
            }
            else
            {
                finalList.AddRange(outfitBrawlerFemale);
            }
        }
        if (outfitChoice == OutfitChoice.Villager || outfitRng == 2)
        {
            if (currentGender == GenderChoice.Male)
            {
                finalList.AddRange(outfitVillagerMale);
            }
            else
            {
                finalList.AddRange(outfitVillagerFemale);
            }
        }
        if (outfitChoice == OutfitChoice.Noble || outfitRng == 3)
        {
            if (currentGender == GenderChoice.Male)
            {
                finalList.AddRange(outfitNobleMale);
            }
            else
            {
                finalList.AddRange(outfitNobleFemale);
            }
        }
        if (outfitChoice == OutfitChoice.Robes || outfitRng == 4)
        {
            if (currentGender == GenderChoice.Male)
            {
                finalList.AddRange(outfitRobesMale);
            }
            else
            {
                finalList.AddRange(outfitRobesFemale);
            }
        }
        if (outfitChoice == OutfitChoice.Rogue || outfitRng == 5)
        {
            if (currentGender == GenderChoice.Male)
            {
                finalList.AddRange(outfitRogueMale);
            }
            else
            {
                finalList.AddRange(outfitRogueFemale);
            }
        }
        if (outfitChoice == OutfitChoice.Berserker || outfitRng == 6)
        {
            if (currentGender == GenderChoice.Male)
            {
                finalList.AddRange(outfitBerserkerMale);
            }
            else
            {
                finalList.AddRange(outfitBerserkerFemale);
            }
        }
        if (outfitChoice == OutfitChoice.Caster || outfitRng == 7)
        {
            if (currentGender == GenderChoice.Male)
            {
                finalList.AddRange(outfitCasterMale);
            }
            else
            {
                finalList.AddRange(outfitCasterFemale);
            }
        }
        if (outfitChoice == OutfitChoice.Strider || outfitRng == 8)
        {
            if (currentGender == GenderChoice.Male)
            {
                finalList.AddRange(outfitStriderMale);
            }
            else
            {
                finalList.AddRange(outfitStriderFemale);
            }
        }
        if (outfitChoice == OutfitChoice.Tribal || outfitRng == 9)
        {
            if (currentGender == GenderChoice.Male)
            {
                finalList.AddRange(outfitTribalMale);
            }
            else
            {
                finalList.AddRange(outfitTribalFemale);
            }
        }

        // A random color is rolled first; outfitType equal to maxOutfitColor (16) keeps it, and a
        // forced index past the list end falls back to 0.
        int index = UnityEngine.Random.Range(0, finalList.Count);

        if (outfitType != maxOutfitColor)
        {
            index = outfitType;
            if (outfitType >= finalList.Count)
            {
                index = 0;
            }
        }

        outfitSprite.sprite = finalList[index];
    }

    void SetHorn()
    {
        // Horns draw on the ear renderer, so they are skipped when SetEar drew ears; hornPresent
        // is reset first so SetHelmet sees no horns after that early return.
        hornPresent = false;
        if (earPresent)
        {
            return;
        }


        bool horns = false;

        if (hornChance != 0)
        {
            if (UnityEngine.Random.Range(0, 100) < hornChance)
            {
                horns = true;
            }
            else
            {
                horns = false;
            }
        }

        // Orcs never get horns; this clears the ear renderer, which is reached only when SetEar
        // drew no ears.
        if (!horns || selectedRace == RaceChoice.Orc)
        {
            earSprite.sprite = null;
            return;
        }
        hornPresent = true;


        // Rolled even for a fixed choice, but used only when hornChoice is Random.
        int hornRng = UnityEngine.Random.Range(0, 3);
        List<Sprite> finalList = new List<Sprite>();
        if (hornChoice == HornChoice.Demon || (hornChoice == HornChoice.Random && hornRng == 0))
        {
            finalList.AddRange(hornDemon);
        }
        if (hornChoice == HornChoice.Ox || (hornChoice == HornChoice.Random && hornRng == 1))
        {
            finalList.AddRange(hornOx);
        }
        if (hornChoice == HornChoice.Short || (hornChoice == HornChoice.Random && hornRng == 2))
        {
            finalList.AddRange(hornShort);
        }

        int index = UnityEngine.Random.Range(0, finalList.Count);

        // hornType equal to maxHornColor (3) keeps the random index; a forced index past the list
        // end uses 0.
        if (hornType != maxHornColor)
        {
            index = hornType;
            if (hornType >= finalList.Count)
            {
                index = 0;
            }
        }
        earSprite.sprite = finalList[index];
    }

    /// <summary>
    /// helmChosen, helmFormChosen and usingHelmet are reset up front, so a call that ends without a
    /// helmet leaves SetCloak with "no link" and no hat form, and SetMask with no closed helmet.
    /// </summary>
    void SetHelmet()
    {
        helmChosen = 99;
        usingHelmet = false;

        bool helmet = false;
        helmFormChosen = HelmetChoice.NumberOfTypes;


        // Chance 0 skips the roll and draws no headwear; the roll runs 0 to 99.
        if (helmetChance != 0)
        {
            if (UnityEngine.Random.Range(0, 100) < helmetChance)
            {
                helmet = true;
            }
            else
            {
                helmet = false;
            }
        }

        if (!helmet)
        {
            helmetSprite.sprite = null;
            return;
        }

        // The sync roll is made before the helmet kind is known and takes effect only for closed
        // helmets.
        bool forceSync = false;
        if (chanceToForceSyncArmor != 0)
        {
            if (UnityEngine.Random.Range(0, 100) < chanceToForceSyncArmor)
            {
                forceSync = true;
            }
            else
            {
                forceSync = false;
            }
        }

        // 0 to 12 selects Horned through Prince in enum order; it is rolled even for a fixed
        // choice and then ignored.
        int helmetRng = UnityEngine.Random.Range(0, 13);

        // The four named closed helmets, or rolls 0 to 3 under Random, set usingHelmet.
        if (helmetChoice == HelmetChoice.Horned || helmetChoice == HelmetChoice.Lord || helmetChoice == HelmetChoice.Knight || helmetChoice == HelmetChoice.Soldier)
        {
            usingHelmet = true;
        }
        else
        {
            usingHelmet = false;
        }

        if (helmetChoice == HelmetChoice.Random && helmetRng < 4)
        {
            usingHelmet = true;
        }


        // A closed helmet cannot sit over ears or horns, so the character goes bare-headed
        // instead, and SetMask sees no closed helmet.
        if ((earPresent || hornPresent) && usingHelmet)
        {
            usingHelmet = false;
            helmetSprite.sprite = null;
            return;
        }

        List<Sprite> finalList = new List<Sprite>();
        // As in the other setters, exactly one branch matches, and helmFormChosen records which
        // kind was drawn.
        if (helmetChoice == HelmetChoice.Horned || (helmetChoice == HelmetChoice.Random && helmetRng == 0))
        {
            finalList.AddRange(hornedHelmet);
            helmFormChosen = HelmetChoice.Horned;
        }
        if (helmetChoice == HelmetChoice.Knight || (helmetChoice == HelmetChoice.Random && helmetRng == 1))
        {
            // Knight and Lord helmets clear the hair sprite, which is why SetHelmet runs after
            // SetHair.
            hairSprite.sprite = null;
            finalList.AddRange(knightHelmet);
            helmFormChosen = HelmetChoice.Knight;
        }
        if (helmetChoice == HelmetChoice.Lord || (helmetChoice == HelmetChoice.Random && helmetRng == 2))
        {
            hairSprite.sprite = null;
            finalList.AddRange(lordHelmet);
            helmFormChosen = HelmetChoice.Lord;
        }
        if (helmetChoice == HelmetChoice.Soldier || (helmetChoice == HelmetChoice.Random && helmetRng == 3))
        {
            finalList.AddRange(soldierHelmet);
            helmFormChosen = HelmetChoice.Soldier;
        }
        if (helmetChoice == HelmetChoice.Bandana || (helmetChoice == HelmetChoice.Random && helmetRng == 4))
        {
            finalList.AddRange(bandanaHelmet);
            helmFormChosen = HelmetChoice.Bandana;
        }
        if (helmetChoice == HelmetChoice.Headband || (helmetChoice == HelmetChoice.Random && helmetRng == 5))
        {
            // headBandGirl from SetFemaleHair selects the second headband list.
            if (!headBandGirl)
            {
                finalList.AddRange(headBandHelmet);
            }
            else
            {
                finalList.AddRange(headBandHelmet2);
            }
            helmFormChosen = HelmetChoice.Headband;
        }
        if (helmetChoice == HelmetChoice.Turban || (helmetChoice == HelmetChoice.Random && helmetRng == 6))
        {
            finalList.AddRange(turbanHelmet);
            helmFormChosen = HelmetChoice.Turban;
        }
        if (helmetChoice == HelmetChoice.Bowler || (helmetChoice == HelmetChoice.Random && helmetRng == 7))
        {
            finalList.AddRange(bowlerHelmet);
            helmFormChosen = HelmetChoice.Bowler;
        }
        if (helmetChoice == HelmetChoice.LongHat || (helmetChoice == HelmetChoice.Random && helmetRng == 8))
        {
            finalList.AddRange(longHatHelmet);
            helmFormChosen = HelmetChoice.LongHat;
        }
        if (helmetChoice == HelmetChoice.WizardHat || (helmetChoice == HelmetChoice.Random && helmetRng == 9))
        {
            finalList.AddRange(wizardHatHelmet);
            helmFormChosen = HelmetChoice.WizardHat;
        }
        if (helmetChoice == HelmetChoice.Circlet || (helmetChoice == HelmetChoice.Random && helmetRng == 10))
        {
            finalList.AddRange(circletHelmet);
            helmFormChosen = HelmetChoice.Circlet;
        }
        if (helmetChoice == HelmetChoice.Monarch || (helmetChoice == HelmetChoice.Random && helmetRng == 11))
        {
            finalList.AddRange(monarchHelmet);
            helmFormChosen = HelmetChoice.Monarch;
        }
        if (helmetChoice == HelmetChoice.Prince || (helmetChoice == HelmetChoice.Random && helmetRng == 12))
        {
            finalList.AddRange(princeHelmet);
            helmFormChosen = HelmetChoice.Prince;
        }






        // A forced helmetType past the list end falls back to a random index rather than 0, unlike
        // outfits and horns.
        int index = UnityEngine.Random.Range(0, finalList.Count);
        if (helmetType != maxHelmetColor)
        {
            index = helmetType;
            if (helmetType >= finalList.Count)
            {
                index = UnityEngine.Random.Range(0, finalList.Count);
            }
        }
        helmetSprite.sprite = finalList[index];

        // With sync, the outfit from SetOutfit is replaced by the gender's armor sprite at the
        // helmet's index, which is why SetOutfit runs first; the armor lists need an entry at each
        // helmet index that can come out here.
        if (forceSync)
        {

            if (usingHelmet ||
                (helmetChoice == HelmetChoice.Random && helmetRng < 4))
            {
                if (currentGender == GenderChoice.Male)
                {
                    outfitSprite.sprite = (outfitArmorMale[index]);
                }
                else
                {
                    outfitSprite.sprite = (outfitArmorFemale[index]);
                }
            }
        }
        // Hands the helmet index to SetCloak as the link target.
        helmChosen = index;
    }

    void SetMask()
    {
        // Cleared first so a miss or a closed helmet leaves no mask from the previous character.
        maskSprite.sprite = null;


        if (usingHelmet)
        {
            return;
        }
        // The mask appears when maskChance exceeds a 0 to 99 roll, so 0 never shows one and 100
        // always does.
        if (maskChance > UnityEngine.Random.Range(0, 100))
        {
            // Random index 0 to 2; maskType equal to maxMaskColor (3) keeps it, and any other
            // value is used as the index.
            int index = UnityEngine.Random.Range(0, maxMaskColor);

            if (maskType != maxMaskColor)
            {
                index = maskType;
            }

            if (index > maxMaskColor)
            {
                index = UnityEngine.Random.Range(0, maxMaskColor);
            }
            maskSprite.sprite = faceMask[index];
        }
    }


    //UI Logic
    public void UpdateHairTypeText()
    {
        // Labels show the slider value plus one so styles count from 1, and the maximum reads as
        // random; for example slider 4 shows Hair Type: 5.
        hairText.text = "Hair Type: " + (forceHairTypeSlider.value + 1);

        if (forceHairTypeSlider.value == maxHairNumber)
        {
            hairText.text = "Random Hair";
        }
    }

    public void UpdateCloakColorText()
    {
        cloakText.text = "Cloak Color: " + (cloakTypeSlider.value + 1);

        if (cloakTypeSlider.value == maxCloakNumber)
        {
            cloakText.text = "Random Cloak";
        }
    }
    public void UpdateOutfitColorText()
    {
        outfitColorText.text = "Outfit Color: " + (outfitColorSlider.value + 1);

        if (outfitColorSlider.value == maxOutfitColor)
        {
            // The newline splits the label over two lines.
            outfitColorText.text = "Random Outfit \nColor";
        }
    }

    public void UpdateHornColorText()
    {
        hornColorText.text = "Horn Color: " + (hornColorSlider.value + 1);
        if (hornColorSlider.value == maxHornColor)
        {
            hornColorText.text = "Random Horn \nColor";
        }
    }

    public void UpdateHelmetColorText()
    {
        helmetColorText.text = "Helm Color: " + (helmetColorSlider.value + 1);
        if (helmetColorSlider.value == maxHelmetColor)
        {
            helmetColorText.text = "Random Helm \nColor";
        }
    }
    public void UpdateMaskColorText()
    {
        maskColorText.text = "Mask Color: " + (maskColorSlider.value + 1);
        if (maskColorSlider.value == maxMaskColor)
        {
            maskColorText.text = "Random Mask \nColor";
        }
    }

    public void UpdateExportNumber()
    {
        // int.Parse throws on text that is not an integer, as in every chance and count reader
        // below.
        NumbersToGenerate = int.Parse(NumbersToExport.text);
    }

    public void UpdateGender()
    {
        // The dropdown index is cast straight to the enum, so the options must follow GenderChoice
        // order: Random, Female, Male.
        gender = (GenderChoice)genderDropdown.value;
    }

    public void UpdateSingleNumber()
    {
        singleExportNumber = int.Parse(SingleExportNumber.text);
    }

    public void UpdateRace()
    {
        // Options must follow RaceChoice order, starting with Random.
        race = (RaceChoice)raceDropDown.value;
    }

    public void UpdateEyeColor()
    {
        // Options must follow EyeColorChoice order, starting with Random.
        eyeColor = (EyeColorChoice)eyeColorDropDown.value;
    }

    public void UpdateEyeScarChance()
    {
        eyeScarChance = int.Parse(EyeScarChance.text);
    }

    public void UpdateHairColor()
    {
        // Options must follow HairColorChoice order, starting with Random.
        hairColor = (HairColorChoice)hairColorDropDown.value;
    }

    public void UpdateForceHairType()
    {
        // The slider value is a float, truncated to an index; the top value means random.
        forceHairType = (int)forceHairTypeSlider.value;
    }

    public void UpdateFacialHairChance()
    {
        facialHairchance = int.Parse(facialHairChanceInput.text);
    }

    public void UpdateEarType()
    {
        // Options must follow EarChoice order, starting with Random.
        earType = (EarChoice)earTypeDropDown.value;
    }

    public void UpdateEarChance()
    {
        earChance = int.Parse(earChanceInput.text);
    }
    public void UpdateCloakType()
    {
        cloakType = (int)cloakTypeSlider.value;
    }

    public void UpdateCloakChance()
    {
        cloakChance = int.Parse(cloakChanceInput.text);
    }

    public void UpdateCloakHelmLink()
    {
        cloakLinkToHelm = int.Parse(CloakHelmLinkInput.text);
    }

    public void UpdateOutfitChoice()
    {
        // Options must follow OutfitChoice order, starting with Random.
        outfitChoice = (OutfitChoice)outfitChoiceDropdown.value;
    }

    public void UpdateOutfitType()
    {
        outfitType = (int)outfitColorSlider.value;
    }

    public void UpdateHornChoice()
    {
        // Options must follow HornChoice order, starting with Random.
        hornChoice = (HornChoice)hornChoiceDropdown.value;
    }

    public void UpdateHornChance()
    {
        hornChance = int.Parse(hornChanceInput.text);
    }

    public void UpdateHornType()
    {
        hornType = (int)hornColorSlider.value;
    }

    public void UpdateHelmetChoice()
    {
        // Options must follow HelmetChoice order, starting with Random.
        helmetChoice = (HelmetChoice)helmetChoiceDropdown.value;
    }

    public void UpdateHelmetChance()
    {
        helmetChance = int.Parse(helmetChanceInput.text);
    }

    public void UpdateHelmetType()
    {
        helmetType = (int)helmetColorSlider.value;
    }

    public void UpdateHelmArmorSync()
    {
        chanceToForceSyncArmor = int.Parse(helmetArmorSyncInput.text);
    }

    public void UpdateMaskChance()
    {
        maskChance = int.Parse(maskChanceInput.text);
    }

    public void UpdateMaskType()
    {
        maskType = (int)maskColorSlider.value;
    }

    /// <summary>
    /// Copies every control into its field so a Generate uses what the controls show at that
    /// moment, whether or not their change handlers ran; each call writes only its own field, so
    /// their order does not matter.
    /// </summary>
    void BatchUpdate()
    {
        UpdateCloakChance();
        UpdateCloakHelmLink();
        UpdateCloakType();
        UpdateEarChance();
        UpdateEarType();
        UpdateExportNumber();
        UpdateEyeColor();
        UpdateEyeScarChance();
        UpdateFacialHairChance();
        UpdateForceHairType();
        UpdateGender();
        UpdateHairColor();
        UpdateHelmArmorSync();
        UpdateHelmetChance();
        UpdateHelmetChoice();
        UpdateHelmetType();
        UpdateHornChance();
        UpdateHornChoice();
        UpdateHornType();
        UpdateMaskChance();
        UpdateMaskType();
        UpdateOutfitChoice();
        UpdateOutfitType();
        UpdateRace();
        UpdateSingleNumber();
    }



    /// <summary>
    /// Generates, waits one frame, then captures, once per character; the loop bound is read again
    /// on each pass, and Generate re-parses the export count, so editing that field during a run
    /// changes how many are saved. Example: a count of 3 writes 0.png, 1.png and 2.png.
    /// </summary>
    IEnumerator ExportProcess()
    {
        fileCounter = 0;

        while (fileCounter < NumbersToGenerate)
        {
            Generate();
            // The yield puts one frame between each Generate and its Capture, so an export of n
            // characters spans n frames.
            yield return null;
            Capture(true);
            fileCounter++;
        }
    }

    IEnumerator ExportCurrentProcess()
    {
        yield return null;
        Capture(false);
    }


    /// <summary>
    /// Uses the same render, read-back and background replacement as UpdatePreview, but encodes the
    /// texture to PNG and destroys it. Batch files are named by fileCounter, and File.WriteAllBytes
    /// overwrites a file of the same name from an earlier run; single files are named by
    /// singleExportNumber, which then increments.
    /// </summary>
    public void Capture(bool batch)
    {
        Color32 newColor = new Color32(255, 255, 255, 0);
        Color32 backgroundColor = new Color32(234, 54, 128, 255);

        RenderTexture currentRenderTexture = RenderTexture.active;

        RenderTexture.active = cameraMain.targetTexture;
        cameraMain.Render();
        Texture2D Image = new Texture2D(cameraMain.targetTexture.width, cameraMain.targetTexture.height);
        Image.ReadPixels(new Rect(0, 0, cameraMain.targetTexture.width, cameraMain.targetTexture.height), 0, 0);

        Color32[] texturePixels = Image.GetPixels32();

        for (int i = 0; i < texturePixels.Length; i++)
        {
            if (texturePixels[i].Equals(backgroundColor))
            {
                texturePixels[i] = newColor;
            }
        }
        Image.SetPixels32(texturePixels);
        Image.Apply();

        // The previously active render texture is restored once the pixels have been read.
        RenderTexture.active = currentRenderTexture;
        var Bytes = Image.EncodeToPNG();
        // Only the PNG bytes are needed, so the texture is freed at once.
        DestroyImmediate(Image);

        // Files go into an Exported folder under the process's working directory, which is created
        // if it does not exist.
        string folderName = Directory.GetCurrentDirectory() + "/Exported/";
        // The path takes the platform's separator, a backslash on Windows as the explorer command
        // in OpenFolder needs.
        folderName = folderName.Replace('/', Path.DirectorySeparatorChar);
        if (!Directory.Exists(folderName))
        {
            Directory.CreateDirectory(folderName);
        }

        if (batch)
        {
            File.WriteAllBytes(folderName + fileCounter + ".png", Bytes);
        }
        else
        {
            File.WriteAllBytes(folderName + singleExportNumber + "SingleExport.png", Bytes);
            singleExportNumber++;
            // Writing the new number back to the field stops BatchUpdate, which re-parses it on
            // every Generate, from resetting the counter.
            SingleExportNumber.text = singleExportNumber.ToString();
        }
    }

    public void OpenFolder()
    {
        //This is where the exported files go
        string folderName = Directory.GetCurrentDirectory() + "/Exported/";
        folderName = folderName.Replace('/', Path.DirectorySeparatorChar);
        if (!Directory.Exists(folderName))
        {
            Directory.CreateDirectory(folderName);
        }
        // explorer.exe with the /select switch opens a window with the given path selected,
        // started as a separate process.
        Process.Start("explorer.exe", "/select," + folderName);
    }
}
