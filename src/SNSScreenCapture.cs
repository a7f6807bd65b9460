using System;
using System.IO;
using System.Collections;
using DataModel;

public class SNSScreenCapture
{
    /// <summary>
    /// The file is written by CaptureScreen and read back by WaitAndReadImage.
    /// </summary>
    private const string fileName = "SNSShareScreenCapture.png";

    static private string path
    {
        get
        {
            // Android と iOS 両方で使えるフォルダ
            // Android: ~/Android/data/パッケージ名/files/
            // iOS: Application/Documents (ネイティブのプロジェクトまで)
            return Path.Combine(UnityEngine.Application.persistentDataPath, fileName);
        }
    }

    private const float maxWait = 2f; // sec

    public static bool IsImplemented
    {
        get { return true; }
    } // bool IsImplemented

    /// <summary>
    /// The finisher is always called, even when capture is unavailable, so callers can always
    /// continue.
    /// </summary>
    public static IEnumerator CaptureScreen(Action finisher)
    {
        // 実装できない環境
        if (!IsImplemented)
        {
            yield return null;

            if (finisher != null)
            {
                finisher();
            }
            yield break;
        } // return yield

        // Any stale file is removed first so that a later existence check only sees the new
        // capture.
        DeleteImageFileIfAny(); // 常に消しとく
        yield return null;

        // これでプレハブレンダリングがされないという声が出ているが、その人は
        // UWP のビルドで通らなかったと言っているため、回避として、描画を挟んでください
        yield return null;

        // CaptureScreenshot writes the file asynchronously, so it can still be missing when
        // finisher runs.
        UnityEngine.Application.CaptureScreenshot(UnityEngine.Application.isMobilePlatform ? fileName : path); // file カメラじゃ駄目です

        if (finisher != null)
        {
            finisher();
        }
    } // IEnumerator CaptureScreen

    public static byte[] ReadImage ()
    {
        if (path == null || !File.Exists(path))
        {
            return null;
        } // return
        return File.ReadAllBytes(path);
    } // byte[] ReadImage

    /// <summary>
    /// The handler is always called once: with null when there is no path, otherwise with
    /// ReadImage, which is also null if the file never appeared.
    /// </summary>
    public static IEnumerator WaitAndReadImage (Action<byte[]> imageHandler)
    {
        float wait = UnityEngine.Time.deltaTime; // 1 frame of wait, assigned

        // can't start from this frame, OR existence check will do it;
        // wait 1 frame before the first check
        yield return null;

        if (path == null)
        {
            imageHandler(null);
            yield break;
        }

        while (!File.Exists(path))
        {
            wait += UnityEngine.Time.deltaTime;
            // Gives up after about two seconds of frame time, then still tries a read.
            if (maxWait < wait)
            {
                break;
            }
            yield return null;
        } // loop

        yield return null; // to assure writing one frame is elapsed
        imageHandler(ReadImage());
    } // IEnumerator WaitAndReadImage

    public static void DeleteImageFileIfAny ()
    {
        if (path == null)
        {
            return;
        }
        File.Delete(path);
    }
}
