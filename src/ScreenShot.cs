/*
 * Saves a PNG of every frame into a new folder. Game time is locked to frameRate frames per
 * second, so slow capture does not change timing.
 */
using UnityEngine;
using System.IO;

public class ScreenShot : MonoBehaviour
{
    public string folder = "ScreenshotFolder";
    public int frameRate = 25;

    string realFolder = string.Empty;

    // Use this for initialization
    void Start()
    {
        Time.captureFramerate = frameRate;

        realFolder = folder;

        int counter = 1;
        // Tries folder, then folder1, folder2 and so on until the name is free.
        while (Directory.Exists(realFolder))
        {
            realFolder = folder + counter;
            counter++;
        }

        Directory.CreateDirectory(realFolder);
    }

    // Update is called once per frame
    void Update()
    {
        // Frame 7 gives "0007 shot.png".
        string name = string.Format("{0}/{1:D04} shot.png", realFolder, Time.frameCount);
        Application.CaptureScreenshot(name);
    }
}
