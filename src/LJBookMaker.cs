/*
 * Plays a page-turn effect from screen captures laid onto a 3D book. Start finds the scene
 * objects, measures the book's on-screen height and calls SetCaptureMark, which fixes the two
 * capture rectangles, creates the textures and scales the book to the UI page. CaptureOldTex and
 * CaptureNewTex queue captures on the capture camera. The new capture's callback sets a prepare
 * state, the next Update plays the matching clip with the textures arranged, and OnAnimOver hides
 * the book and runs the caller's callback once the clip stops.
 */
using UnityEngine;

/// <summary>
/// Book page turning effect
/// </summary>
public class LJBookMaker : MonoBehaviour
{
    public delegate void OnProcessOk();

    const string LeftAnimName = "Take 002";
    const string RightAnimName = "Take 001";

    /// <summary>
    /// Set in Awake, so the most recently awakened book is the one other code reaches.
    /// </summary>
    public static LJBookMaker Instance = null;

    GameObject _pageObj;
    GameObject _coverObj;

    GameObject _topMark;
    GameObject _downMark;
    Camera _cameraUI;
    Camera _cameraPage;
    LJBookCapture _capture;

    Material _material1;
    Material _material2;
    Material _matLeftCover;
    Material _matRightCoever;
    Animation _anim;

    Texture2D _leftOldTex;
    Texture2D _rightOldTex;
    Texture2D _leftNewTex;
    Texture2D _rightNewTex;

    /// <summary>
    /// Idle until a new-texture capture completes. A prepare value lasts one Update, which plays
    /// the clip and moves to the matching doing value. OnAnimOver returns to Idle.
    /// </summary>
    enum BooKState
    {
        Idle,
        LeftAnimPrepare,
        LeftAnimDoing,
        RightAnimPrepare,
        RightAnimDoing,
    }
    BooKState _bookState = BooKState.Idle;

    Rect _rightRect;
    Rect _leftRect;

    bool _isSetMark = false;
    /// <summary>
    /// Pixel height between the page camera's two marks, computed in Start and used as the divisor
    /// for the book's scale.
    /// </summary>
    int _matchHeight;

    /// <summary>
    /// Replaced, not added to, by each CaptureNewTex, and invoked by OnAnimOver.
    /// </summary>
    event OnProcessOk _onAnimOver;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () 
    {
        // Each named child must exist under the book, because the results are used without checks.
        _pageObj = FindChild("Page", transform).gameObject;
        _coverObj = FindChild("Cover", transform).gameObject;
        _topMark = FindChild("TopMark", transform).gameObject;
        _downMark = FindChild("DownMark", transform).gameObject;

        _cameraUI = FindChild("UICamera", transform.root).GetComponent<Camera>();
        _cameraPage = FindChild("PageCamera", transform).GetComponent<Camera>();
        _capture = FindChild("CaptureCamera", transform).GetComponent<LJBookCapture>();
        Renderer render1 = FindChild("Book01_Shuye", transform).GetComponent<Renderer>();
        Renderer render2 = FindChild("LeftCover", transform).GetComponent<Renderer>();
        Renderer render3 = FindChild("RightCover", transform).GetComponent<Renderer>();
        _material1 = render1.materials[0];
        _material2 = render1.materials[1];
        _matLeftCover = render2.materials[0];
        _matRightCoever = render3.materials[0];
        _anim = _pageObj.GetComponent<Animation>();

        NGUITools.SetLayer(_pageObj, 14);
        NGUITools.SetLayer(_coverObj, 14);

        // Find page and cover scale
        Vector3 posTop = _cameraPage.WorldToScreenPoint(_topMark.transform.position);
        Vector3 posDown = _cameraPage.WorldToScreenPoint(_downMark.transform.position);
        // Example: marks projected at y 620 and y 220 give 400. The int cast drops any fraction.
        _matchHeight = (int)(posTop.y - posDown.y);

        Transform tranMark = FindChild("BookMark", transform.root);
        // Must follow the camera lookups and the _matchHeight measurement, since SetCaptureMark
        // reads both.
        SetCaptureMark(tranMark);

        _pageObj.SetActive(false);
        _coverObj.SetActive(false);
    }

    void Update()
    {
        if (!_isSetMark)
        {
            return;
        }

        if (_bookState == BooKState.Idle)
        {
            return;
        }
        
        // Here the clip starts and the materials get the halves for its direction. For a left turn
        // the covers show the new left and old right halves, while the page carries the new right
        // and old left. The right turn below swaps old and new in every slot.
        if (_bookState == BooKState.LeftAnimPrepare)
        {
            _bookState = BooKState.LeftAnimDoing;
            _anim.Play(LeftAnimName);

            _material1.SetTexture("_MainTex", _rightNewTex);
            _material2.SetTexture("_MainTex", _leftOldTex);
            _matLeftCover.SetTexture("_MainTex", _leftNewTex);
            _matRightCoever.SetTexture("_MainTex", _rightOldTex);
        }

        if (_bookState == BooKState.RightAnimPrepare)
        {
            _bookState = BooKState.RightAnimDoing;
            _anim.Play(RightAnimName);

            _material1.SetTexture("_MainTex", _rightOldTex);
            _material2.SetTexture("_MainTex", _leftNewTex);
            _matLeftCover.SetTexture("_MainTex", _leftOldTex);
            _matRightCoever.SetTexture("_MainTex", _rightNewTex);
        }

        if (_bookState == BooKState.LeftAnimDoing && !_anim.isPlaying)
        {
            OnAnimOver();
        }

        if (_bookState == BooKState.RightAnimDoing && !_anim.isPlaying)
        {
            OnAnimOver();
        }
    }

    /// <summary>
    /// Set the capute marker. Find the camera to get relative position
    /// </summary>
    /// <param name="markParent"></param>
    public void SetCaptureMark(Transform markParent)
    {
        // Runs once; later calls keep the first rectangles, textures and scale.
        if (_isSetMark)
        {
            return;
        }

        _isSetMark = true;

        // Set left tex param
        Transform leftTopMark = Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.FindChild("LeftTopMark", markParent);
        Transform leftDownMark = Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.FindChild("LeftDownMark", markParent);
        Vector3 posLeftTopWorld = _cameraUI.WorldToScreenPoint(leftTopMark.position);
        Vector3 posLeftDownWord = _cameraUI.WorldToScreenPoint(leftDownMark.position);
        float widthLeft = posLeftTopWorld.x - posLeftDownWord.x;
        float heightLeft = posLeftTopWorld.y - posLeftDownWord.y;
        float xLeft = posLeftDownWord.x;
        float yLeft = posLeftDownWord.y;
        // The down mark gives the rectangle's origin and the top mark its opposite corner, in
        // screen pixels. Width and height are positive only when the top mark is above and right
        // of the down mark. Example: down (100, 50) and top (500, 650) give Rect(100, 50, 400,
        // 600).
        _leftRect = new Rect(xLeft, yLeft, widthLeft, heightLeft);

        _leftOldTex = new Texture2D((int)widthLeft, (int)heightLeft, TextureFormat.ARGB32, false);
        _leftNewTex = new Texture2D((int)widthLeft, (int)heightLeft, TextureFormat.ARGB32, false);
        

        // Find page and cover scale
        float scale = heightLeft / (float)_matchHeight;
        Vector3 posCoverScale = _coverObj.transform.localScale;
        Vector3 posPageScale = _pageObj.transform.localScale;
        _coverObj.transform.localScale = new Vector3(posCoverScale.x * scale, posCoverScale.y * scale, posCoverScale.z * scale);
        _pageObj.transform.localScale = new Vector3(posPageScale.x * scale, posPageScale.y * scale, posPageScale.z * scale);

        //// Set right tex param
        Transform rightTopMark = Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.FindChild("RightTopMark", markParent);
        Transform rightDwonMark = Cymevel.Mercenary2.UI.Utils.LJUIUtils.Instance.FindChild("RightDownMark", markParent);
        Vector3 posRightTop = _cameraUI.WorldToScreenPoint(rightTopMark.position);
        Vector3 posRightDown = _cameraUI.WorldToScreenPoint(rightDwonMark.position);
        float widthRight = posRightTop.x - posRightDown.x;
        float heightRight = posRightTop.y - posRightDown.y;
        float xRight = posRightDown.x;
        float yRight = posRightDown.y;
        _rightRect = new Rect(xRight, yRight, widthRight, heightRight);

        _rightOldTex = new Texture2D((int)widthRight, (int)heightRight, TextureFormat.ARGB32, false);
        _rightNewTex = new Texture2D((int)widthRight, (int)heightRight, TextureFormat.ARGB32, false);
    }

    /// <summary>
    /// The callback runs from the capture camera's post-render when this request's turn comes. It
    /// shows the cover carrying the old halves, then calls onCaptureOk if one was given.
    /// </summary>
    public void CaptureOldTex(OnProcessOk onCaptureOk)
    {
        _capture.Capture(_leftRect, _leftOldTex, _rightRect, _rightOldTex,
            delegate 
            {
                _coverObj.SetActive(true);

                _matLeftCover.SetTexture("_MainTex", _leftOldTex);
                _matRightCoever.SetTexture("_MainTex", _rightOldTex);

                if (onCaptureOk != null)
                {
                    onCaptureOk.Invoke();
                }
            });
    }

    /// <summary>
    /// Stores onAnimOver first, then queues the new-half capture. Its callback only sets the
    /// prepare state and shows the page; the next Update starts the turn. The turn also shows the
    /// old textures, so they hold whatever CaptureOldTex last captured.
    /// </summary>
    public void CaptureNewTex(OnProcessOk onCaptureOk, OnProcessOk onAnimOver, bool isLeftAnim)
    {
        _onAnimOver = onAnimOver;

        _capture.Capture(_leftRect, _leftNewTex, _rightRect, _rightNewTex, 
            delegate 
            {
                if (isLeftAnim)
                {
                    _bookState = BooKState.LeftAnimPrepare;
                }
                else
                {
                    _bookState = BooKState.RightAnimPrepare;
                }

                _pageObj.SetActive(true);

                if (onCaptureOk != null)
                {
                    onCaptureOk.Invoke();
                }
            });
    }

    /// <summary>
    /// Reset some value when anim over
    /// </summary>
    void OnAnimOver()
    {
        // Returns to Idle first so Update stops polling the clip, then hides both objects before
        // the caller's callback runs.
        _bookState = BooKState.Idle;
        _pageObj.SetActive(false);
        _coverObj.SetActive(false);

        if(_onAnimOver != null)
        {
            _onAnimOver.Invoke();
        }
    }

    /// <summary>
    /// Find child with name.
    /// </summary>
    Transform FindChild(string name, Transform root, bool active = false)
    {
        // Depth-first search: a matching root is returned; otherwise children are walked in order,
        // each checked by name before its own subtree. With active set, an inactive root yields
        // null, and children not active in the hierarchy are skipped along with their subtrees.
        Transform retTran = root;

        if (retTran != null)
        {
            if (retTran.name.CompareTo(name) == 0)
            {
                if (active && !retTran.gameObject.activeSelf)
                {
                    return null;
                }
                return retTran;
            }
            else
            {
                foreach (Transform child in retTran.transform)
                {
                    if (active && child != null && !child.gameObject.activeInHierarchy)
                        continue;
                    if (child != null && child.name.CompareTo(name) == 0)
                        return child;

                    Transform go = null;
                    if (child != null && (child.childCount != 0))
                        go = FindChild(name, child, active);
                    if (go != null)
                        return go;
                }
            }
        }

        // A part missing here is not found by Find either; under the engine stand-in's blank
        // placeholder book, Find makes it.
        return retTran != null ? retTran.Find(name) : null;
    }
}
