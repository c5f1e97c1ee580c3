/*
 * Runs a three-panel carousel of video thumbnails. Start fits the panels to an orthographic camera
 * and places panel 1 to the right and panel 2 to the left. Swipe moves the panel on the far side
 * ahead of the move, then Update slides this object toward the new position over swipeTime
 * seconds. PlayMovie1 to 3 log an analytics event, set a flag and play a video. CheckReturn then
 * logs the return on the next swipe or play.
 */
using UnityEngine;

public class VideoPanels : MonoBehaviour {

    public UIPanel[] videoPanels;
    public Camera cam;

    protected float oldPosition;
    protected float newPosition;
    /// <summary>
    /// Index of the panel slot shown; each swipe adds dir, so it can grow or shrink without bound.
    /// </summary>
    protected int currPosition;
    public float swipeTime = 1f;
    /// <summary>
    /// Swipe progress from 0 to 1; at exactly 1 no slide is running and a new swipe is accepted.
    /// </summary>
    protected float delTime = 1f;

    protected bool wentToShaq;
    protected bool wentToIzzo;
    protected bool wentToNash;

    // Use this for initialization
    void Start () {
        cam.orthographic = true;
        cam.orthographicSize = 1f;
        // With orthographicSize 1 the view is 2 units high and 2 × aspect units wide. Scaling by
        // these ratios makes panel 0's bounds fill the view.
        float scale = cam.aspect/(videoPanels[0].renderer.bounds.extents.x);
        float scaleY = 1f/(videoPanels[0].renderer.bounds.extents.y);
        transform.localScale = new Vector3(transform.localScale.x * scale, transform.localScale.y * scaleY, transform.localScale.z);
        for(int i = 0; i < videoPanels.Length; i++) {
            if(i==1){
            videoPanels[i].transform.Translate(((2*cam.pixelWidth)/cam.pixelHeight)*Vector3.right);
            }
            if(i==2){
                videoPanels[i].transform.Translate(((2*cam.pixelWidth)/cam.pixelHeight)*Vector3.left);
            }
        }
    }

    // Update is called once per frame
    void Update () {
        if(delTime < 1){
            // Mathf.Min clamps progress to exactly 1, so the equality test in Swipe matches once
            // the slide ends.
            delTime = Mathf.Min(delTime+Time.deltaTime/swipeTime, 1f);
            transform.position = new Vector3(Mathf.Lerp(oldPosition, newPosition, delTime), transform.position.y, transform.position.z);
        }
    }

    public void SwipeLeft() {
        Swipe(-1);
    }

    public void SwipeRight() {
        Swipe(1);
    }

    public void Swipe(int dir) {
        CheckReturn();
        if(delTime == 1f) {
            // Picks the panel to move. With currPosition 0, dir 1 gives 30000001 % 3 = 1, and dir
            // -1 gives 29999999 % 3 = 2. The large constant keeps the left operand positive.
            int videoToMove = (30000000 - currPosition + dir)%3;
            videoPanels[videoToMove].transform.position = new Vector3(-4*dir*cam.pixelWidth/cam.pixelHeight, videoPanels[videoToMove].transform.position.y, videoPanels[videoToMove].transform.position.z);
            currPosition += dir;
            oldPosition = transform.position.x;
            newPosition = currPosition * 2 * cam.pixelWidth/cam.pixelHeight;
            delTime = 0;
        }
    }
    public void CheckReturn() {

        // The else-if chain logs and clears at most one return flag per call.
        if(wentToNash) {
            Google.analytics.logEvent("Start", "VideoPlay", "ReturnFromNash");
            wentToNash = false;
        }
        else if(wentToIzzo) {
            Google.analytics.logEvent("Start", "VideoPlay", "ReturnFromIzzo");
            wentToIzzo = false;
        }
        else if(wentToShaq) {
            Google.analytics.logEvent("Start", "VideoPlay", "ReturnFromShaq");
            wentToShaq = false;
        }
    }

    public void PlayMovie1() {
        CheckReturn();
        Google.analytics.logEvent("Start", "VideoPlay", "ClickNash");
        wentToNash = true;
        iPhoneUtils.PlayMovieURL("http://videos.example/promo/nash_vid.mp4", Color.black);

    }

    public void PlayMovie2() {
        CheckReturn();
        Google.analytics.logEvent("Start", "VideoPlay", "ClickIzzo");
        wentToIzzo = true;
        iPhoneUtils.PlayMovieURL("http://videos.example/promo/izzo_vid.mp4", Color.black);

    }

    public void PlayMovie3() {
        CheckReturn();
        Google.analytics.logEvent("Start", "VideoPlay", "ClickShaq");
        wentToShaq = true;
        iPhoneUtils.PlayMovieURL("http://videos.example/promo/shaq_vid.mp4", Color.black);

    }
}
