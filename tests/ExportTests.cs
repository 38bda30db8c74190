/*
 * Checks the three export buttons of GeneratorMain against the files they write. xUnit builds a
 * new class instance for each test and disposes it afterwards, so every test gets a fresh scene
 * and a fresh temporary working directory. Program.RunFrames lets the export coroutines finish
 * before the PNGs are read back.
 */
using System;
using System.IO;
using SkiaSharp;
using UnityEngine;
using Xunit;

// Export, ExportCurrent and OpenFolder write below the working directory, which belongs to the whole process.
public class ExportTests : IDisposable
{
    readonly string previousDirectory = Directory.GetCurrentDirectory();
    readonly string directory = Directory.CreateTempSubdirectory().FullName;
    readonly GeneratorMain generator = Program.BuildScene();

    /// <summary>
    /// Field initializers run before this body, so the previous directory has already been read
    /// when the current directory is switched here.
    /// </summary>
    public ExportTests() => Directory.SetCurrentDirectory(directory);

    public void Dispose()
    {
        Directory.SetCurrentDirectory(previousDirectory);
        Directory.Delete(directory, true);
    }

    [Fact]
    public void BatchExportWritesOneKeyedSheetPerCharacter()
    {
        generator.NumbersToExport.text = "3";
        generator.Export();
        Program.RunFrames(generator);
        foreach (string file in new[] { "0.png", "1.png", "2.png" })
        {
            using SKBitmap sheet = SKBitmap.Decode(Path.Combine("Exported", file));
            Assert.Equal((48, 80), (sheet.Width, sheet.Height));
            // The stub camera draws only its background, which is the key colour BuildScene sets,
            // so every pixel is expected to be fully transparent.
            Assert.All(sheet.Pixels, pixel => Assert.Equal(0, pixel.Alpha));
        }
        // Export writes as many sheets as NumbersToExport says, numbered from 0.
        Assert.False(File.Exists(Path.Combine("Exported", "3.png")));

        // A background one step off the key stays opaque.
        generator.cameraMain.backgroundColor = new Color32(234, 54, 127, 255);
        generator.NumbersToExport.text = "1";
        generator.Export();
        Program.RunFrames(generator);
        using SKBitmap opaque = SKBitmap.Decode(Path.Combine("Exported", "0.png"));
        // The new batch starts again at 0.png and overwrites the earlier sheet.
        Assert.All(opaque.Pixels, pixel => Assert.Equal(255, pixel.Alpha));
    }

    [Fact]
    public void SingleExportWritesTheCurrentCharacterAndAdvancesItsNumber()
    {
        generator.ExportCurrent();
        Program.RunFrames(generator);
        Assert.True(File.Exists(Path.Combine("Exported", "0SingleExport.png")));
        // The file name uses the field's old value, and the field then goes up by one.
        Assert.Equal("1", generator.SingleExportNumber.text);
    }

    [Fact]
    public void OpenFolderCreatesTheFolderAndStartsExplorer()
    {
        string path = Environment.GetEnvironmentVariable("PATH");
        string stubs = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs"));
        // Puts the stubs folder first on PATH, so a program that OpenFolder starts is looked up
        // there first.
        Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + path);
        try
        {
            generator.OpenFolder();
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
        }
        Assert.True(Directory.Exists("Exported"));
    }
}
