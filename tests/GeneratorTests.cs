/*
 * Drives GeneratorMain through its public controls and methods on a scene built by
 * Program.BuildScene, then reads back which placeholder sprite each layer holds. Each placeholder
 * is named after its list and index, so a name such as femaleBody4 shows both the list a choice
 * drew from and the index it used. A chance field set to 100 forces that option on. All other
 * input fields start at BuildScene's 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene's coroutines, RenderTexture.active, the console and the working directory are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GeneratorTests
{
    readonly GeneratorMain generator = Program.BuildScene();

    /// <summary>
    /// Null when the layer is empty, which lets Assert.Null check that an option was left off.
    /// </summary>
    static string Name(SpriteRenderer layer) => layer.sprite?.name;

    int Frame() => generator.previewSprites.IndexOf(generator.animPreview.sprite);

    [Fact]
    public void StartUpShowsRandomLabelsAndBuildsThePreview()
    {
        Slider[] sliders = Program.Sliders(generator);
        Assert.Equal(new[] { "Random Hair", "Random Cloak", "Random Outfit \nColor", "Random Horn \nColor", "Random Helm \nColor", "Random Mask \nColor" },
                     sliders.Select(Program.Label));
        // At start each slider holds the value at the same position as its Random label, in
        // Program.Sliders order.
        Assert.Equal(new float[] { 19, 29, 16, 3, 29, 3 }, sliders.Select(slider => slider.value));
        // The 48 by 80 camera texture is cut into 3 columns of 16 and 4 rows of 20 pixels, which
        // gives twelve frames.
        Assert.Equal(12, generator.previewSprites.Count);
    }

    [Fact]
    public void SliderLabelCountsFromOne()
    {
        generator.forceHairTypeSlider.value = 3;
        generator.UpdateHairTypeText();
        // The label shows the value plus one, so 3 reads as Hair Type: 4.
        Assert.Equal("Hair Type: 4", Program.Label(generator.forceHairTypeSlider));
    }

    [Fact]
    public void GenerateLayersTheChosenOptionsAndCutsTwelveKeyedFrames()
    {
        generator.genderDropdown.value = 1; // Female
        generator.raceDropDown.value = 5; // Orc
        generator.earChanceInput.text = "100";
        generator.Generate();

        // The body index is the race dropdown value minus one: Orc at 5 takes femaleBody4, and
        // Medium at 4 takes maleBody3 in the horn test.
        Assert.Equal("femaleBody4", Name(generator.bodySprite));
        Assert.Equal("orcEyes0", Name(generator.eyeSprite));
        Assert.Equal("pointyEar4", Name(generator.earSprite));
        Assert.Equal(12, generator.previewSprites.Count);
        // Frame 7 lies in column 7 % 3 = 1 and row 7 / 3 = 2, so x = 1 × 16 = 16 and y = 2 × 20 =
        // 40, measured from texture row 0.
        Assert.Equal(new Rect(16, 40, 16, 20), generator.previewSprites[7].rect);
        // The stub camera renders only the key colour, so the whole preview texture is expected to
        // be transparent.
        Assert.All(((Texture2D)generator.previewImage.texture).GetPixels32(), pixel => Assert.Equal(0, pixel.a));
    }

    [Fact]
    public void PreviewWalksBackAndForthInsideItsThreeFrames()
    {
        List<int> frames = new List<int>();
        for (int step = 0; step < 6; step++)
        {
            Program.RunFrames(generator);
            frames.Add(Frame());
        }
        // Each RunFrames call lasts eight frames of 1/60 s and moves the walk one step. The walk
        // bounces between frames 0 and 2 and never leaves them.
        Assert.Equal(new[] { 1, 2, 1, 0, 1, 2 }, frames);
    }

    [Fact]
    public void DirectionToggleTurnsRoundAndLogsTheDirection()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // The stub's Debug.Log writes to standard output, so redirecting it captures what each
        // toggle logs.
        Console.SetOut(log);
        try
        {
            generator.UpdateDirectionToggle();
            Program.RunFrames(generator);
            // One toggle turns to direction 1, whose frames are 3 to 5, and 4 is the middle one.
            Assert.Equal(4, Frame());
            generator.UpdateDirectionToggle();
            generator.UpdateDirectionToggle();
            generator.UpdateDirectionToggle();
            Program.RunFrames(generator);
            // Three more toggles go through directions 2 and 3 and wrap to 0, back among frames 0
            // to 2.
            Assert.Equal(1, Frame());
        }
        finally
        {
            Console.SetOut(console);
        }
        // Each toggle logs its new direction, and the count wraps from 3 back to 0.
        Assert.Equal(new[] { "1", "2", "3", "0" }, log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void GenerateStopsOnAFieldWithoutANumberBeforeAnyLayerChanges()
    {
        generator.Generate();
        SpriteRenderer[] layers = Program.Layers(generator);
        Sprite[] before = layers.Select(layer => layer.sprite).ToArray();
        List<Sprite> preview = generator.previewSprites;

        // The single export number is the last field that Generate reads.
        generator.SingleExportNumber.text = "";
        // int.Parse throws FormatException on an empty string. The asserts below check that
        // Generate reads every field before it changes any layer or replaces the preview list.
        Assert.Throws<FormatException>(generator.Generate);
        Assert.Equal(before, layers.Select(layer => layer.sprite));
        Assert.Same(preview, generator.previewSprites);
    }

    [Fact]
    public void OrcsGetNoHornsWhereOtherRacesDo()
    {
        generator.genderDropdown.value = 2; // Male
        generator.hornChanceInput.text = "100";
        generator.raceDropDown.value = 4; // Medium
        generator.Generate();
        Assert.Equal("maleBody3", Name(generator.bodySprite));
        // The horn is drawn on the ear layer.
        Assert.StartsWith("horn", Name(generator.earSprite));

        generator.raceDropDown.value = 5; // Orc
        generator.Generate();
        Assert.Equal("maleBody4", Name(generator.bodySprite));
        // Even with a 100 horn chance, an Orc's ear layer stays empty.
        Assert.Null(generator.earSprite.sprite);
    }

    [Theory]
    [InlineData(5, "darkBrown")] // DarkRed
    [InlineData(9, "black")] // Pink
    [InlineData(10, "auburn")] // Red
    [InlineData(12, "silver")] // Teal
    public void MaleHairColoursWithoutListsTakeTheirSubstitute(int hairColor, string substitute)
    {
        generator.genderDropdown.value = 2; // Male
        generator.raceDropDown.value = 4; // Medium, whose ears follow the hair colour
        generator.hairColorDropDown.value = hairColor;
        generator.forceHairTypeSlider.value = 0;
        generator.facialHairChanceInput.text = "100";
        generator.earChanceInput.text = "100";
        generator.earTypeDropDown.value = 1; // One
        generator.Generate();

        // These colours have no male lists of their own, so hair, facial hair and ears all draw
        // from the substitute colour's lists.
        Assert.Equal(substitute + "HairMale0", Name(generator.hairSprite));
        Assert.StartsWith(substitute + "FacialHairMale", Name(generator.facialHairSprite));
        Assert.Equal(substitute + "Ear0", Name(generator.earSprite));
    }

    [Fact]
    public void ForcedHairStylePastTheEndOfTheListLeavesNoHair()
    {
        generator.genderDropdown.value = 1; // Female
        generator.hairColorDropDown.value = 2; // Black
        // Trims the list to five sprites, indexes 0 to 4, so style 5 falls past its end.
        generator.blackHairFemale.RemoveRange(5, generator.blackHairFemale.Count - 5);
        generator.forceHairTypeSlider.value = 4;
        generator.Generate();
        // The slider value is used as the list index directly, unlike the label, which adds one.
        Assert.Equal("blackHairFemale4", Name(generator.hairSprite));

        generator.forceHairTypeSlider.value = 5;
        generator.Generate();
        Assert.Null(generator.hairSprite.sprite);
    }

    [Theory]
    [InlineData(2, "knightHelmet")]
    [InlineData(3, "lordHelmet")]
    public void KnightAndLordHelmetsClearTheHair(int helmet, string helmetList)
    {
        generator.helmetChoiceDropdown.value = helmet;
        generator.helmetChanceInput.text = "100";
        generator.Generate();
        Assert.StartsWith(helmetList, Name(generator.helmetSprite));
        Assert.Null(generator.hairSprite.sprite);
    }

    [Fact]
    public void ClosedHelmetSyncsTheArmourAndGivesWayToEars()
    {
        generator.genderDropdown.value = 2; // Male
        generator.outfitChoiceDropdown.value = 2; // Brawler
        generator.helmetChoiceDropdown.value = 4; // Soldier
        generator.helmetChanceInput.text = "100";
        generator.helmetColorSlider.value = 5;
        generator.helmetArmorSyncInput.text = "100";
        generator.Generate();
        Assert.Equal("soldierHelmet5", Name(generator.helmetSprite));
        // With the sync chance at 100, the outfit becomes the armour at the helmet's colour index
        // 5 instead of the Brawler outfit.
        Assert.Equal("outfitArmorMale5", Name(generator.outfitSprite));

        generator.earChanceInput.text = "100";
        generator.Generate();
        // A certain ear removes the closed helmet, and the outfit falls back to the Brawler list.
        Assert.Null(generator.helmetSprite.sprite);
        Assert.StartsWith("outfitBrawlerMale", Name(generator.outfitSprite));
    }

    [Fact]
    public void CloakTakesTheLinkedHelmetsIndex()
    {
        generator.genderDropdown.value = 1; // Female
        generator.helmetChoiceDropdown.value = 5; // Bandana
        generator.helmetChanceInput.text = "100";
        generator.helmetColorSlider.value = 7;
        generator.cloakChanceInput.text = "100";
        generator.CloakHelmLinkInput.text = "100";
        generator.cloakTypeSlider.value = 2;
        generator.Generate();
        // With the link at 100, the cloak takes the helmet colour index 7 rather than the cloak
        // slider's 2.
        Assert.Equal("cloakFrontFemale7", Name(generator.frontCloakSprite));
        Assert.Equal("cloakBackFemale7", Name(generator.backCloakSprite));

        generator.CloakHelmLinkInput.text = "0";
        generator.Generate();
        Assert.Equal("cloakFrontFemale2", Name(generator.frontCloakSprite));
    }

    [Fact]
    public void FemaleHairStyleTenTakesTheSecondHeadband()
    {
        generator.genderDropdown.value = 1; // Female
        generator.helmetChoiceDropdown.value = 6; // Headband
        generator.helmetChanceInput.text = "100";
        generator.helmetColorSlider.value = 3;
        generator.forceHairTypeSlider.value = 10;
        generator.Generate();
        // Style 10 draws from the list headBandHelmet2 at the helmet colour 3, which names the
        // sprite headBandHelmet23. Style 9 draws from headBandHelmet instead.
        Assert.Equal("headBandHelmet23", Name(generator.helmetSprite));

        generator.forceHairTypeSlider.value = 9;
        generator.Generate();
        Assert.Equal("headBandHelmet3", Name(generator.helmetSprite));
    }

    [Fact]
    public void MaskReturnsOnceTheClosedHelmetIsGone()
    {
        generator.helmetChoiceDropdown.value = 2; // Knight
        generator.helmetChanceInput.text = "100";
        generator.maskChanceInput.text = "100";
        generator.Generate();
        // A knight helmet leaves no mask, even with a 100 mask chance.
        Assert.Null(generator.maskSprite.sprite);

        generator.helmetChanceInput.text = "0";
        generator.Generate();
        Assert.NotNull(generator.maskSprite.sprite);

        // The closed helmet gives way to ears, so the mask may be worn.
        generator.helmetChanceInput.text = "100";
        generator.earChanceInput.text = "100";
        generator.Generate();
        Assert.Null(generator.helmetSprite.sprite);
        Assert.NotNull(generator.maskSprite.sprite);
    }
}
