/*
 * Runs the loading and update screen. Awake finds the child widgets by name, sets button labels
 * from Lang, hides the progress bar and starts a spinner that cycles waitImgs every 0.05 seconds.
 * The progress methods show the bar and write a percentage from Count/MaxCount into a Lang format
 * string. ShowBox shows a message with either one button or a yes/no pair and wires the given
 * callbacks, and versionError and OnOffLine use it to quit the application. Instance points at the
 * object that ran Awake most recently, and CustomLuaClass marks the class for SLua binding.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SLua;

[CustomLuaClass]
public class FileUpdateUI : MonoBehaviour
{
    public static FileUpdateUI Instance = null;

    GameObject ProgUI;
    Text wait_text;
    Image wait_img;
    Slider prog_slider;
    Text prog_text;
    Text version_text;
    public RawImage movieImage;

    GameObject BoxUI;
    Text box_text;
    Button box_btn;
    Text BoxBtnLable;
    Text BoxTitle;

    GameObject YesNo;
    Button btn_yes;
    Button btn_no;
    Text btn_yes_text;
    Text btn_no_text;

    public Sprite[] waitImgs;
    int waitImgIndex = 0;
    bool isPlayRun = true;


    public delegate void CallBack(bool ok);
    private static FileUpdateUI.CallBack pendingCallBack;


    void Awake()
    {

        Instance = this;

        wait_text = NGUIManager.Find(this.gameObject, "wait_text").GetComponent<Text>();
        wait_img = NGUIManager.Find(this.gameObject, "wait_img").GetComponent<Image>();
        prog_slider = NGUIManager.Find(this.gameObject, "prog_slider").GetComponent<Slider>();
        prog_text = NGUIManager.Find(this.gameObject, "prog_text").GetComponent<Text>();
        version_text = NGUIManager.Find(this.gameObject, "version_text").GetComponent<Text>();

        ProgUI = NGUIManager.Find(this.gameObject, "details");

        BoxUI = NGUIManager.Find(this.gameObject, "downloadbox");
        box_text = NGUIManager.Find(this.gameObject, "box_text").GetComponent<Text>();
        box_btn = NGUIManager.Find(this.gameObject, "box_button").GetComponent<Button>();
        BoxBtnLable = box_btn.transform.Find("box_button_text").GetComponent<Text>();
        // Both the single button and the yes button take their label from the same Lang entry.
        BoxBtnLable.text = Lang.str0013;

        BoxTitle = NGUIManager.Find(this.gameObject, "box_text (1)").GetComponent<Text>();
        if (BoxTitle != null)
        {
            BoxTitle.text = Lang.str0016;
        }

        YesNo = NGUIManager.Find(this.gameObject, "YesNo");
        btn_yes = NGUIManager.Find(YesNo, "button_yes").GetComponent<Button>();
        btn_no = NGUIManager.Find(YesNo, "button_no").GetComponent<Button>();
        btn_yes_text = NGUIManager.Find(YesNo, "yes_button_text").GetComponent<Text>();
        btn_yes_text.text = Lang.str0013;
        btn_no_text = NGUIManager.Find(YesNo, "no_button_text").GetComponent<Text>();
        btn_no_text.text = Lang.str0018;

        movieImage = NGUIManager.Find(this.gameObject, "VideoImage").GetComponent<RawImage>();

        prog_text.gameObject.SetActive(false);
        prog_slider.gameObject.SetActive(false);

        // The spinner starts as soon as the screen wakes; StopRun hides it.
        PlayRun();
    }

    public void PlayRun()
    {
        isPlayRun = true;
        waitImgIndex = 0;
        wait_img.gameObject.SetActive(true);
        StartCoroutine(LoopWaitImg());
    }

    /// <summary>
    /// The loop ends at its next check, after the current 0.05 s wait.
    /// </summary>
    public void StopRun()
    {
        isPlayRun = false;
        wait_img.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits for the end of the frame, then cycles sprites while isPlayRun holds. The index modulo
    /// the array length wraps around, e.g. with 8 sprites it shows 0 to 7 and then 0 again.
    /// </summary>
    IEnumerator LoopWaitImg()
    {
        yield return new WaitForEndOfFrame();
        while (waitImgs != null && isPlayRun)
        {
            wait_img.sprite = waitImgs[waitImgIndex % waitImgs.Length];
            waitImgIndex++;
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// The percentage is read back from the slider, so it follows the slider's clamping.
    /// Convert.ToInt32 rounds half to even: 3 of 8 gives 0.375, which is 37.5 and is shown as 38.
    /// </summary>
    public void UpdateProgress(int Count, int MaxCount, string intro, string download)
    {
        prog_slider.gameObject.SetActive(true);
        ProgUI.SetActive(true);
        prog_slider.value = (float)Count / MaxCount;
        string progressStrInt = System.Convert.ToInt32(prog_slider.value * 100f).ToString();
        prog_text.gameObject.SetActive(true);

        prog_text.text = string.Format(Lang.str0010, progressStrInt, Count, MaxCount, download);
        wait_text.text = intro;
    }

    /// <summary>
    /// Same as UpdateProgress, with a format string that has no download argument.
    /// </summary>
    public void LoadProgress(int Count, int MaxCount, string intro)
    {
        prog_slider.gameObject.SetActive(true);
        ProgUI.SetActive(true);
        prog_slider.value = (float)Count / MaxCount;
        string progressStrInt = System.Convert.ToInt32(prog_slider.value * 100f).ToString();
        prog_text.gameObject.SetActive(true);

        prog_text.text = string.Format(Lang.str0017, progressStrInt, Count, MaxCount);
        wait_text.text = intro;
    }


    public void SetWaitText(string intro)
    {
        wait_text.text = intro;
    }


    /// <summary>
    /// Listeners are removed before new ones are added, so reopening the box does not stack
    /// handlers from earlier calls. Each handler hides the box first and then calls its callback
    /// with true; the no button also passes true.
    /// </summary>
    public void ShowBox(string intro, CallBack callback, bool isYesNo = false, CallBack nocallback = null)
    {
        box_text.text = intro;
        BoxUI.SetActive(true);
        if (isYesNo)
        {
            box_btn.gameObject.SetActive(false);
            YesNo.SetActive(true);
            btn_yes.onClick.RemoveAllListeners();
            btn_no.onClick.RemoveAllListeners();

            btn_yes.onClick.AddListener(() =>
            {
                BoxUI.SetActive(false);
                if (callback != null)
                {
                    callback(true);
                }
            });

            btn_no.onClick.AddListener(() =>
            {
                BoxUI.SetActive(false);

                if (nocallback != null)
                {
                    nocallback(true);
                }
            });
        }
        else
        {
            box_btn.gameObject.SetActive(true);
            YesNo.SetActive(false);
            box_btn.onClick.RemoveAllListeners();

            box_btn.onClick.AddListener(() =>
            {
                BoxUI.SetActive(false);
                if (callback != null)
                {
                    callback(true);
                }
            });
        }
    }

    public void SetVersion(string version)
    {
        version_text.text = version;
    }
    /// <summary>
    /// The button opens url when it is not empty and quits the application in either case.
    /// </summary>
    public void versionError(string url)
    {
        ShowBox(Lang.str0002, (bool a) =>
        {

            if (!string.IsNullOrEmpty(url))
            {
                SystemWraper.OpenURL(url);
            }
            Application.Quit();
        });
    }

    /// <summary>
    /// Acknowledging the box quits the application.
    /// </summary>
    public void OnOffLine()
    {
        ShowBox(Lang.str0003, (bool a) =>
        {
            Application.Quit();
        });
    }


    //隐藏进度条
    public void Hide()
    {
        // Deactivating stops this object's coroutines, including the spinner, while isPlayRun
        // stays true; after Show, the spinner stays stopped until PlayRun is called.
        this.gameObject.SetActive(false);
    }

    //显示进度条
    public void Show()
    {
        this.gameObject.SetActive(true);
    }
}
