/*
 * Keeps one UI canvas across scenes and manages its panels by name. On Awake the first instance
 * keeps itself and its canvas camera alive across scene loads, while later copies destroy
 * themselves and their camera. The kept instance then registers and closes every child panel.
 * Panels come from children or from Resources under "UI/". They are cached by name, scaled to the
 * canvas size, and re-sorted by GetIndex each time one is requested. Open, close and button calls
 * are also passed to an optional IUIActionForDC hook, and clicks reaching this object are raised
 * as onClickBlank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
/// <summary>
///  ## UI管理器
/// </summary>
internal class UIManager : EventTrigger
{
    #region 单例
    /// <summary>
    /// Set only in the first manager's Awake; null before that.
    /// </summary>
    private static UIManager instance;
    /// <summary>
    /// ##UI管理器实例，对象会跨场景
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    /// <summary>
    /// 画布
    /// </summary>
    internal Canvas Canvas
    {
        get
        {
            // Looked up again on every access.
            return GetComponent<Canvas>();
        }
    }

    /// <summary>
    ///  ##UI管理器初始化
    /// </summary>
    private void Awake()
    {
        //初始化画布大小
        FitSize();
        //单例的跨场景
        if (instance == null)
        {
            // The canvas camera is marked separately so that it survives scene loads along with
            // the canvas.
            DontDestroyOnLoad(gameObject);
            DontDestroyOnLoad(Canvas.worldCamera.gameObject);
            instance = this;
        }
        else
        {
            // A manager loaded again with its scene is a copy: it goes, with its camera.
            DestroyImmediate(Canvas.worldCamera.gameObject);
            DestroyImmediate(gameObject);
            // Returning keeps the copy from registering panels into its own cache.
            return;
        }
        // Every direct child is registered and closed, so all panels start hidden and sorted by
        // GetIndex.
        for (int i = 0; i < transform.childCount; i++)
        {
            // Panel names come from the child objects; with duplicate child names, only the first
            // is registered.
            string UIName = transform.GetChild(i).gameObject.name;
            if (!loadedUI.ContainsKey(UIName))//如果该对象没被缓存
            {
                Debug.Log("name：              " + UIName);
                // LoadUI finds the child, caches it, fits its layouts and re-sorts; CloseUI then
                // fires any onClose and deactivates it.
                LoadUI(UIName);
                CloseUI(UIName);
            }
        }
    }

    public void SetUIAction(IUIActionForDC arg)
    {
        // Replaces any earlier hook; null turns the forwarding off.
        actionFDC = arg;
    }

    /// <summary>
    ///  ##调整因为屏幕比例大小或屏幕大小不同导致的UI界面变化
    /// </summary>
    private void FitSize()
    {
    }
    /// <summary>
    /// ## 加载UI
    /// </summary>
    /// <param name="name">UI名字</param>
    /// <returns></returns>
    private AUIBase LoadUI(string name)
    {
        // A cached name returns the cached panel. Otherwise a child with that name is used, and
        // failing that the "UI/name" prefab is instantiated under this transform.
        AUIBase aUI = null;
        ///判断是否使用缓存
        if (!loadedUI.ContainsKey(name))
        {
            if (transform.Find(name) == null)
            {
                aUI = Resources.Load<AUIBase>("UI/" + name);
                if (aUI != null)
                {
                    aUI = Object.Instantiate(aUI, transform);
                    // Instantiate adds "(Clone)" to the name, so renaming lets transform.Find and
                    // the cache key agree.
                    aUI.name = name;
                }
            }
            else aUI = transform.Find(name).GetComponent<AUIBase>();
            if (aUI != null)
            {
                // Only panels actually found are cached and fitted, so each panel's layouts are
                // scaled once; an unknown name returns null and is looked up again on the next
                // call.
                loadedUI.Add(name, aUI);
                //对获得的UI进行适配调整
                OnLayoutGroupFit(aUI);
            }
            else
            {
                Debug.Log("name" + name);
            }
        }
        else aUI = loadedUI[name];
        //对UI层级关系排序
        SrotUI();
        return aUI;
    }
    /// <summary>
    /// 调整UI层级
    /// </summary>
    private void SrotUI()
    {
        // Sorts all cached panels by GetIndex, ascending, and sets sibling order to match, so
        // panels with higher indices draw later; e.g. indices 3, 1, 2 are placed in the order 1,
        // 2, 3. List.Sort is unstable, so panels with equal indices may swap.
        List<AUIBase> auiList = new List<AUIBase>(loadedUI.Values);
        auiList.Sort(new SortUIMachine());
        foreach (AUIBase item in auiList)
        {
            item.transform.SetSiblingIndex(auiList.IndexOf(item));
        }
    }

    /// <summary>
    /// 获取一个UI
    /// </summary>
    /// <param name="name">UI的名字</param>
    /// <returns></returns>
    internal AUIBase GetUI(string name)
    {
        //加载指定的UI
        AUIBase aUIBase = LoadUI(name);
        //设置显示
        if (!aUIBase.gameObject.activeInHierarchy)
        {
            // An unknown name makes LoadUI return null, and this access then throws
            // NullReferenceException.
            aUIBase.gameObject.SetActive(true);
        }
        if (actionFDC != null)
        {
            actionFDC.OpenUI(name);
        }
        return aUIBase;
    }

    /// <summary>
    /// 这个UI是否已打开
    /// </summary>
    /// <param name="name">UI的名字</param>
    /// <returns></returns>
    internal bool IsOpend(string name)
    {
        try
        {
            // An unknown name throws KeyNotFoundException, which the catch turns into false.
            return loadedUI[name].gameObject.activeInHierarchy;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// 将指定的UI隐藏
    /// </summary>
    /// <param name="name">UI名字</param>
    internal void CloseUI(string name)
    {
        if (loadedUI.ContainsKey(name))
        {
            // Close runs and clears onClose, then deactivates the panel; the hook is told only for
            // cached names.
            loadedUI[name].GetComponent<AUIBase>().Close();
            if (actionFDC != null)
            {
                actionFDC.CloseUI(name);
            }
        }
    }

    /// <summary>
    /// 屏幕上有触摸
    /// </summary>
    /// <returns></returns>
    internal bool TouchUI()
    {
        // Checks the mouse pointer first, then each touch by finger id; any hit gives true.
        bool isTouch = EventSystem.current.IsPointerOverGameObject();
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
            {
                isTouch = true;
                break;
            }
        }
        return isTouch;
    }

    internal bool IsPointDownOnUI()
    {
        // A held mouse button is checked first; otherwise only the first touch counts, and only
        // while it is stationary or moving, so a touch in its Began frame is not reported.
        if (Input.GetMouseButton(0))
        {
            if (TouchUI())
            {
                return true;
            }
        }
        else if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (TouchUI())
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void OnLayoutGroupFit(AUIBase aUI)
    {
        // Passing true includes inactive children, so panels closed at startup are fitted too.
        foreach (GridLayoutGroup gridLayoutGroup in aUI.GetComponentsInChildren<GridLayoutGroup>(true))
        {
            OnFit(gridLayoutGroup);
        }
        foreach (HorizontalOrVerticalLayoutGroup layoutGroup in aUI.GetComponentsInChildren<HorizontalOrVerticalLayoutGroup>(true))
        {
            OnFit(layoutGroup);
        }
    }

    [SerializeField]
    private float standarWidth = 1920;
    [SerializeField]
    private float standarHight = 1080;
    private void OnFit(GridLayoutGroup gridLayoutGroup)
    {
        Vector2 canvasSize = ((RectTransform)Canvas.transform).sizeDelta;
        Vector2 cellSize = gridLayoutGroup.cellSize;
        Vector2 spacing = gridLayoutGroup.spacing;
        // Scales cell size and spacing by the canvas-to-reference ratio on each axis, e.g. a
        // 100x100 cell on a 960x540 canvas with a 1920x1080 reference becomes 50x50; the current
        // values are multiplied, so each call compounds.
        gridLayoutGroup.cellSize = new Vector2(cellSize.x * canvasSize.x / standarWidth, cellSize.y * canvasSize.y / standarHight);
        gridLayoutGroup.spacing = new Vector2(spacing.x * canvasSize.x / standarWidth, spacing.y * canvasSize.y / standarHight);
    }

    private void OnFit(HorizontalOrVerticalLayoutGroup horizontalOrVerticalLayoutGroup)
    {
        Vector2 canvasSize = ((RectTransform)Canvas.transform).sizeDelta;
        // Resizes only direct children, each by the same per-axis ratio; nested layout groups get
        // their own call from OnLayoutGroupFit.
        foreach (RectTransform item in horizontalOrVerticalLayoutGroup.transform)
        {
            item.sizeDelta = new Vector2((item.sizeDelta.x * canvasSize.x / standarWidth), item.sizeDelta.y * canvasSize.y / standarHight);
        }
    }

    public Vector3 ObjectWorldPosToUIWorldPos(Vector3 worldPoint, Camera camera)
    {
        Vector2 canvasSize = ((RectTransform)Canvas.transform).sizeDelta;
        Vector3 viewPos = camera.WorldToViewportPoint(worldPoint);
        // The viewport point (0 to 1) is shifted to be centred on the canvas, e.g. viewport (0.75,
        // 0.5) on a 1920x1080 canvas gives (480, 0).
        Vector3 viewPointInRectT = new Vector3(viewPos.x * canvasSize.x - canvasSize.x * 0.5f, viewPos.y * canvasSize.y - canvasSize.y * 0.5f, 0);


        // Clamped to the canvas rectangle, so objects outside the view are pinned to the nearest
        // edge.
        if (viewPointInRectT.x > canvasSize.x / 2)
            viewPointInRectT.x = canvasSize.x / 2;
        else if (viewPointInRectT.x < -canvasSize.x / 2)
            viewPointInRectT.x = -canvasSize.x / 2;
        if (viewPointInRectT.y > canvasSize.y / 2)
            viewPointInRectT.y = canvasSize.y / 2;
        else if (viewPointInRectT.y < -canvasSize.y / 2)
            viewPointInRectT.y = -canvasSize.y / 2;

        // TransformPoint converts the canvas-local point to world space, for placing UI elements.
        return Canvas.transform.TransformPoint(viewPointInRectT);
    }

    public Vector3 PointerPosToUIWorldPos(Vector3 pointer)
    {
        Vector2 canvasSize = ((RectTransform)Canvas.transform).sizeDelta;
        // Treats the pointer as canvas units with the origin at the bottom left, so it matches
        // screen pixels only when the canvas size equals the screen size; e.g. (960, 540) on a
        // 1920x1080 canvas gives the centre.
        Vector3 viewPointInRectT = new Vector3(pointer.x - canvasSize.x * 0.5f, pointer.y - canvasSize.y * 0.5f, 0);
        return Canvas.transform.TransformPoint(viewPointInRectT);
    }

    /// <summary>
    /// 存储当前加载的UI
    /// </summary>
    private Dictionary<string, AUIBase> loadedUI = new Dictionary<string, AUIBase>();

    public override void OnPointerClick(PointerEventData eventData)
    {
        // The base call keeps the EventTrigger entries firing before subscribers get the click.
        base.OnPointerClick(eventData);
        if (onClickBlank != null)
        {
            onClickBlank(eventData);
        }
    }

    public event Action<PointerEventData> onClickBlank;

    private class SortUIMachine : IComparer<AUIBase>
    {
        public int Compare(AUIBase x, AUIBase y)
        {
            // Ascending by GetIndex.
            return x.GetIndex().CompareTo(y.GetIndex());
        }
    }

    private IUIActionForDC actionFDC;
    internal void ButttonDown(string name, Action<bool> callBack)
    {
        if (actionFDC != null)
        {
            // Without a hook, callBack is never invoked.
            actionFDC.ClickEvent(name, callBack);
        }
    }

    /// <summary>
    /// 暂停按钮：第一次按下暂停游戏时间，再按一次继续
    /// </summary>
    internal void ShowPause()
    {
        // Toggles only the pause factor; the hang-up and zoom factors stay in the product when
        // play resumes.
        TimeScale.Pasue = !TimeScale.Pasue;
    }

    internal void Update_AD()
    {
        if (actionFDC != null)
        {
            actionFDC.Update_AD();
        }
    }

    internal Vector3 GetCanvasSize()
    {
        // Reads the same RectTransform that Canvas.transform uses, since both come from this
        // object.
        return GetComponent<RectTransform>().sizeDelta;
    }
}
