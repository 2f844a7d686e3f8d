/*
 * Drives a cross-promotion panel that appears once remote app config arrives and then switches
 * between a small bottom icon bar and a full-screen page. Each config callback, whether it
 * succeeded or not, pulls CPData, regroups its units by category and by type, and sorts category
 * profiles by order. It then either slides the panel in or hides it, depending on an optional
 * external constraint. setCPState is the single state switch: it toggles UI pieces, drives the
 * shared page tween and raises the static panel events. In full screen, the selected category's
 * panel type picks either a banner view or a paged icon grid, with currentPage bounded by
 * currentCategoryOwnedPage.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossPromotionViewController : MonoBehaviour
{
    private static CrossPromotionViewController _Instance = null;
    /// <summary>
    /// Static events raised from setCPState as the panel enters the matching state.
    /// </summary>
    public static System.Action OnCPPanelShown;
    public static System.Action OnCPPanelDisabled;
    public static System.Action OnCPPanelHidden;
    public static System.Action OnCPPanelSmallScreen;
    public static System.Action OnCPPanelFullScreen;

    /// <summary>
    /// Returns whether the panel may be shown; when no constraint is set, showing is allowed.
    /// </summary>
    public delegate bool ExternalActivateCPPanelConstraint();

    CPData _currentCPData;
    /// <summary>
    /// Built anew by initData at each config callback.
    /// </summary>
    Dictionary<string, List<CPUnitData>> _categoryTypeMap = new Dictionary<string, List<CPUnitData>>();
    /// <summary>
    /// Units grouped by cpType; the full-screen banner list is shuffled once per rebuild, and the
    /// icon bar list on every bar refresh.
    /// </summary>
    Dictionary<CPType, List<CPUnitData>> _cpTypeMap = new Dictionary<CPType, List<CPUnitData>>();
    /// <summary>
    /// Profile per category name; when two profiles share a name, the first one wins.
    /// </summary>
    Dictionary<string, CPCategoryProfile> _categoryProfileMap = new Dictionary<string, CPCategoryProfile>();
    /// <summary>
    /// Profiles sorted by order; this list drives the category buttons and the default category.
    /// </summary>
    List<CPCategoryProfile> _categoryOrder = new List<CPCategoryProfile>();
    ExternalActivateCPPanelConstraint externalActivateCPPanelConstraint = null;

    #region UI GameObject
    public GameObject go_cpRoot;
    public Texture2D t_loadingIcon;

    public UIGrid uiGrid_botCPBar;
    public GameObject go_botCPBtnList;
    public GameObject go_BotBtnContainer;
    public List<CrossPromotionGenericBtn> list_bot_crossPromotionBtn = new List<CrossPromotionGenericBtn>();

    public GameObject go_categoryBtn;
    public GameObject go_fullPromotionPage;
    public UIGrid uiGrid_category;
    public UITable uiTable_category;
    public CrossPromotionGenericBtn btn_fullScreenPromotion;
    public CrossPromotionGenericBtn btn_smallPromotionPoster;
    public GameObject go_fullPageCPCategory;
    public GameObject go_iconPromotionPage;
    public GameObject go_fullPageBtnContainer;
    public GameObject go_openCPIcon;
    public List<CrossPromotionGenericBtn> list_fullPage_crossPromotionBtn = new List<CrossPromotionGenericBtn>();

    public TweenTransform tt_page;
    public CrossPromotionViewBtn btn_previousPage;
    public CrossPromotionViewBtn btn_nextPage;
    public Transform tran_hide;
    public Transform tran_start;
    public Transform tran_end;

    #endregion

    /// <summary>
    /// setCPState compares against this and ignores a request for the state it already holds.
    /// </summary>
    public CrossPromotionViewState currentState;
    public string currentCategory;
    public int currentPage = 0;
    /// <summary>
    /// Page count of the current category, recomputed by updateCategoryPageData; paging keeps
    /// currentPage below it.
    /// </summary>
    public int currentCategoryOwnedPage = 0;

    #region Initial Executers
    private void Awake()
    {
        // FindObjectsOfType counts this instance too, so a count above one means another
        // controller already exists; this GameObject is destroyed and the earlier instance stays
        // the singleton.
        if (FindObjectsOfType(typeof(CrossPromotionViewController)).Length > 1)
        {
            Debug.LogWarning("More than 1 CrossPromotionViewController. Delete. Return.");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
        // Keeps the controller across scene loads so the config listeners stay attached.
        DontDestroyOnLoad(this);
        addListener();
    }

    public static CrossPromotionViewController GetInstance()
    {
        return _Instance;
    }

    void Start()
    {
        // setCPState returns early when the state is unchanged, so the Disable branch runs only if
        // currentState held another value.
        setCPState(CrossPromotionViewState.Disable);
    }
    #endregion

    #region Event Handling
    void addListener()
    {
        RemoteServiceController.OnRemoteAppConfigFetched += onRemoteAppConfigFetched;
        RemoteServiceController.OnRemoteAppConfigFailedToStartFetching += onRemoteAppConfigFailedToStartFetching;
    }

    void removeListener()
    {
        RemoteServiceController.OnRemoteAppConfigFetched -= onRemoteAppConfigFetched;
        RemoteServiceController.OnRemoteAppConfigFailedToStartFetching -= onRemoteAppConfigFailedToStartFetching;
    }

    void OnDestroy()
    {
        removeListener();
    }

    /// <summary>
    /// On resume in small mode, the icon bar is reshuffled and refilled.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause && currentState == CrossPromotionViewState.SmallCP)
        {
            updateBotPromotionBtn();
        }
    }

    /// <summary>
    /// The success flag is ignored; config data is read either way, just as it is when fetching
    /// fails to start.
    /// </summary>
    void onRemoteAppConfigFetched(bool succeed)
    {
        getCPData();
    }

    void onRemoteAppConfigFailedToStartFetching()
    {
        getCPData();
    }

    #endregion

    #region UI Control
    /// <summary>
    /// Ignored while isConnectinServer is true. Choosing a new category restarts at page zero and
    /// redraws the page; clicking the current category does nothing.
    /// </summary>
    public void clickedCategory(string category)
    {
        if (isConnectinServer())
        {
            return;
        }
        if (currentCategory != category)
        {
            currentPage = 0;
            currentCategory = category;
            updateFullPagePromotion();
            FlurryController.logEventWithParameters("CP System", "Category Clicked", currentCategory);
        }
    }
    /// <summary>
    /// Without a url scheme, the store URL opens. With one, an installed app is opened, and the
    /// switch is logged only if opening succeeds; otherwise the store URL opens. The per-app click
    /// event at the end is logged in every case that passes the guard.
    /// </summary>
    public void clickedGenericBtn(CPUnitData cud)
    {
        if (isConnectinServer())
        {
            return;
        }
        if (string.IsNullOrEmpty(cud.urlScheme))
        {
            Application.OpenURL(cud.storeURL);
            FlurryController.logEventWithParameters("CP System", cud.cpType.ToString(), "CP system To download URL:" + cud.storeURL);
        }
        else
        {
            if (CPController.GetInstance().isAppInstalled(cud.urlScheme))
            {
                if (CPController.GetInstance().openInstalledApp(cud.urlScheme))
                {
                    FlurryController.logEventWithParameters("CP System", cud.cpType.ToString(), "Switch App By CP system: " + cud.urlScheme);
                }
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log(cud.urlScheme);
                }
                Application.OpenURL(cud.storeURL);
                FlurryController.logEventWithParameters("CP System", cud.cpType.ToString(), "Other situation: " + cud.urlScheme);
            }
        }
        FlurryController.logEventWithParameters("Clicked CP System by app counting", cud.urlScheme, cud.cpType.ToString());
    }

    public void clickedViewBtn(CrossPromotionViewBtnType cpvb)
    {
        if (isConnectinServer())
        {
            return;
        }
        switch (cpvb)
        {
            case CrossPromotionViewBtnType.ToggleCP:
                toggleCPPage();
                break;
            case CrossPromotionViewBtnType.PreviousPage:
                clickedPreviousPage();
                break;
            case CrossPromotionViewBtnType.NextPage:
                clickedNextPage();
                break;
        }
    }

    /// <summary>
    /// Only swaps between small and full-screen modes; in any other state the toggle does nothing.
    /// </summary>
    void toggleCPPage()
    {
        if (currentState == CrossPromotionViewState.SmallCP)
        {
            setCPState(CrossPromotionViewState.FullScreenCP);
        }
        else if (currentState == CrossPromotionViewState.FullScreenCP)
        {
            setCPState(CrossPromotionViewState.SmallCP);
        }
    }

    /// <summary>
    /// Example with currentCategoryOwnedPage 3: pages step 2, 1, 0 and stop at 0, where the guard
    /// returns.
    /// </summary>
    void clickedPreviousPage()
    {
        if (currentPage <= 0)
        {
            return;
        }
        currentPage = currentPage - 1 < 0 ? 0 : currentPage - 1;
        updateFullPagePromotion();
        btnChecking();
    }
    /// <summary>
    /// Example with 3 pages: 0 to 1 to 2, after which the guard stops further steps. With 0 pages,
    /// the guard (0 &gt;= -1) blocks any move.
    /// </summary>
    void clickedNextPage()
    {
        if (currentPage >= currentCategoryOwnedPage - 1)
        {
            return;
        }
        currentPage = currentPage + 1 >= currentCategoryOwnedPage ? currentCategoryOwnedPage - 1 : currentPage + 1;
        updateFullPagePromotion();
        btnChecking();
    }
    #endregion

    /// <summary>
    /// initData must run before the state change, because the states below read the rebuilt maps
    /// and category order. The constraint is checked here and again inside the HideToShowCP branch.
    /// </summary>
    void getCPData()
    {
        _currentCPData = AppConfigController.GetInstance().getCPData();
        initData();

        if (externalActivateCPPanelConstraint == null || externalActivateCPPanelConstraint())
        {
            activeCPUI(true);
            setCPState(CrossPromotionViewState.HideToShowCP);
        }
        else
        {
            setCPState(CrossPromotionViewState.HideCP);
        }

    }

    /// <summary>
    /// Rebuilds every lookup from _currentCPData. Each unit lands in one category list and one type
    /// list in source order; the full-screen banner list is then shuffled. Example: units A (cat X,
    /// Icon_Bar) and B (cat X, Icon_Panel) give X→[A,B], Icon_Bar→[A], Icon_Panel→[B].
    /// </summary>
    void initData()
    {
        _categoryTypeMap.Clear();
        _cpTypeMap.Clear();
        _categoryProfileMap.Clear();
        for (int i = 0; i < _currentCPData.cpUnitData.Count; ++i)
        {
            if (!_categoryTypeMap.ContainsKey(_currentCPData.cpUnitData[i].category))
            {
                _categoryTypeMap.Add(_currentCPData.cpUnitData[i].category, new List<CPUnitData>());
            }
            _categoryTypeMap[_currentCPData.cpUnitData[i].category].Add(_currentCPData.cpUnitData[i]);
        }

        for (int i = 0; i < _currentCPData.cpUnitData.Count; ++i)
        {
            if (!_cpTypeMap.ContainsKey(_currentCPData.cpUnitData[i].cpType))
            {
                _cpTypeMap.Add(_currentCPData.cpUnitData[i].cpType, new List<CPUnitData>());
            }
            _cpTypeMap[_currentCPData.cpUnitData[i].cpType].Add(_currentCPData.cpUnitData[i]);
        }

        for (int i = 0; i < _currentCPData.cpCategoryProfiles.Count; ++i)
        {
            if (!_categoryProfileMap.ContainsKey(_currentCPData.cpCategoryProfiles[i].name))
            {
                _categoryProfileMap.Add(_currentCPData.cpCategoryProfiles[i].name, _currentCPData.cpCategoryProfiles[i]);
            }
            else
            {
                Debug.LogWarning("Doubled category Name");
            }
        }

        // Data without Banner_Panel_FullScreen units still gets an empty list to page through.
        if (!_cpTypeMap.ContainsKey(CPType.Banner_Panel_FullScreen))
        {
            _cpTypeMap.Add(CPType.Banner_Panel_FullScreen, new List<CPUnitData>());
        }
        // Shuffled in place once per rebuild, so full-screen banner page order is random but stays
        // fixed until the next config callback.
        GenericUtils.Shuffle<CPUnitData>(_cpTypeMap[CPType.Banner_Panel_FullScreen]);

        sortCategory();
    }

    /// <summary>
    /// Takes the profile list from AppConfigController rather than from _categoryProfileMap, so
    /// duplicate names skipped by the map still appear here. Sort reorders that list in place, and
    /// the field keeps a reference to it.
    /// </summary>
    void sortCategory()
    {
        _categoryOrder = AppConfigController.GetInstance().getCPData().cpCategoryProfiles;
        _categoryOrder.Sort(checkCategoryOrder);
    }

    #region CP Panel Behaviour
    void activeCPUI(bool b)
    {
        go_cpRoot.SetActive(b);
    }

    /// <summary>
    /// Showing the bar also refreshes it, which reshuffles the Icon_Bar units.
    /// </summary>
    void enableBotPromotionBtn(bool b)
    {
        go_botCPBtnList.SetActive(b);
        if (b)
        {
            updateBotPromotionBtn();
        }
    }
    /// <summary>
    /// Shuffles the Icon_Bar list in place and fills buttons in order. The loop stops at the
    /// shorter of units and buttons, so with 5 units and 3 buttons only 3 units show. Buttons past
    /// the unit count keep their previous state.
    /// </summary>
    void updateBotPromotionBtn()
    {
        if (!_cpTypeMap.ContainsKey(CPType.Icon_Bar))
        {
            return;
        }
        List<CPUnitData> l = _cpTypeMap[CPType.Icon_Bar];
        GenericUtils.Shuffle<CPUnitData>(l);

        for (int i = 0; i < l.Count && i < list_bot_crossPromotionBtn.Count; i++)
        {
            list_bot_crossPromotionBtn[i].gameObject.SetActive(true);
            list_bot_crossPromotionBtn[i].updateCPUnitData(l[i]);
        }
        uiGrid_botCPBar.Reposition();
    }
    /// <summary>
    /// The category bar goes first because it sets currentCategory and resets currentPage, which
    /// the page content update then reads.
    /// </summary>
    void enableFullScreenPromotion(bool b)
    {
        enableCategoryBar(b);
        enablePromotionInfo(b);
    }

    #region CategoryBar
    /// <summary>
    /// Opening selects the first category in sorted order, or an empty name when there are none,
    /// and creates fresh category buttons. Closing destroys every category button under the grid,
    /// so the next open does not duplicate them.
    /// </summary>
    void enableCategoryBar(bool b)
    {
        if (b)
        {
            go_fullPageCPCategory.SetActive(b);
            currentCategory = _categoryOrder.Count > 0 ? _categoryOrder[0].name : string.Empty;
            currentPage = 0;
            updateCategoryBar();
        }
        else
        {
            CrossPromotionCategoryBtn[] cpcb = uiGrid_category.GetComponentsInChildren<CrossPromotionCategoryBtn>();
            for (int i = 0; i < cpcb.Length; ++i)
            {
                Destroy(cpcb[i].gameObject);
            }
            go_fullPageCPCategory.SetActive(b);
        }
    }
    
    #endregion

    void enablePromotionInfo(bool b)
    {
        if (b)
        {
            updateFullPagePromotion();
        }
        else
        {
            enableFullScreenPage(false);
            enableIconScreenPage(false);
        }
    }

    /// <summary>
    /// Instantiates one button per sorted profile under the grid, resets its local position and
    /// scale after reparenting, and lets the grid lay the buttons out.
    /// </summary>
    void updateCategoryBar()
    {
        for (int i = 0; i < _categoryOrder.Count; ++i)
        {
            GameObject go_cpCategory = (GameObject)Instantiate(go_categoryBtn);
            go_cpCategory.transform.parent = uiGrid_category.transform;
            go_cpCategory.transform.localPosition = Vector3.zero;
            go_cpCategory.transform.localScale = Vector3.one;
            CrossPromotionCategoryBtn cb = go_cpCategory.GetComponent<CrossPromotionCategoryBtn>();
            cb.setCategory(_categoryOrder[i]);
        }
        uiGrid_category.Reposition();
    }

    /// <summary>
    /// currentCategory must be a key of _categoryProfileMap, since the indexer throws otherwise. A
    /// FullScreenBanner category shows one banner page; an Icons_HorizontalBanner category shows
    /// the icon grid, which loads itself when enabled. Any other type leaves both pages as they
    /// were. The page buttons are refreshed afterwards.
    /// </summary>
    void updateFullPagePromotion()
    {
        if (_categoryProfileMap[currentCategory].type == CPPanelType.FullScreenBanner)
        {
            enableFullScreenPage(true);
            enableIconScreenPage(false);
            fullScreenPageUpdate();
        }
        else if (_categoryProfileMap[currentCategory].type == CPPanelType.Icons_HorizontalBanner)
        {
            enableFullScreenPage(false);
            enableIconScreenPage(true);
        }
        btnChecking();
    }
    #region ControlPageInfo
    /// <summary>
    /// Banner categories get one page per Banner_Panel_FullScreen unit. Icon categories get enough
    /// pages for their Icon_Panel units at one unit per button: 7 icons on 3 buttons give ceil(7/3)
    /// = 3 pages. Other panel types leave the count unchanged.
    /// </summary>
    void updateCategoryPageData()
    {
        if (_categoryProfileMap[currentCategory].type == CPPanelType.FullScreenBanner)
        {
            int fullPageBanner = 0;
            List<CPUnitData> cpud = _categoryTypeMap[currentCategory];
            for (int i = 0; i < cpud.Count; ++i)
            {
                if (cpud[i].cpType == CPType.Banner_Panel_FullScreen)
                {
                    fullPageBanner++;
                }
            }
            currentCategoryOwnedPage = fullPageBanner;
        }
        else if (_categoryProfileMap[currentCategory].type == CPPanelType.Icons_HorizontalBanner)
        {
            int fullPageBanner = 0;
            List<CPUnitData> cpud = _categoryTypeMap[currentCategory];
            for (int i = 0; i < cpud.Count; ++i)
            {
                if (cpud[i].cpType == CPType.Icon_Panel)
                {
                    fullPageBanner++;
                }
            }
            currentCategoryOwnedPage = Mathf.CeilToInt((float)fullPageBanner / list_fullPage_crossPromotionBtn.Count);
        }
    }
    #endregion
    #region Promotion Info: FullScreen
    void enableFullScreenPage(bool b)
    {
        go_fullPromotionPage.SetActive(b);
    }
    void fullScreenPageUpdate()
    {
        updateCategoryPageData();
        loadFullScreenPage();
    }
    void loadFullScreenPage()
    {
        // Pages through the shuffled full-screen banners of the current category, as many as its
        // page count.
        List<CPUnitData> l = _cpTypeMap[CPType.Banner_Panel_FullScreen].FindAll(u => u.category == currentCategory);
        // A page past the end shows the last banner; a category without banners shows none.
        CPUnitData cud = l.Count > 0 ? l[currentPage < l.Count ? currentPage : l.Count - 1] : null;
        if (cud == null)
        {
            return;
        }
        btn_fullScreenPromotion.updateCPUnitData(cud);
    }
    #endregion

    #region Promotion Info: Icon Screen
    void enableIconScreenPage(bool b)
    {
        go_iconPromotionPage.SetActive(b);
        if (b)
            iconPageUpdate();
    }
    void iconPageUpdate()
    {
        updateCategoryPageData();
        loadFullPageIcon();
        loadSmallPromotion();
    }
    /// <summary>
    /// Collects the category's Icon_Panel units in source order, skipping any already added, then
    /// maps button i to index i + currentPage × button count. With 7 icons, 3 buttons and page 2,
    /// the buttons get indexes 6, 7 and 8: the first shows the seventh icon and the other two are
    /// disabled.
    /// </summary>
    void loadFullPageIcon()
    {
        List<CPUnitData> l = _categoryTypeMap[currentCategory];
        List<CPUnitData> validIconList = new List<CPUnitData>();
        for (int i = 0; i < l.Count; ++i)
        {
            if (l[i].cpType == CPType.Icon_Panel && !validIconList.Contains(l[i]))
            {
                validIconList.Add(l[i]);
            }
        }

        int iconListCount = list_fullPage_crossPromotionBtn.Count;
        for (int i = 0; i < list_fullPage_crossPromotionBtn.Count; ++i)
        {
            int id = i + currentPage * iconListCount;
            if (id < validIconList.Count)
            {
                list_fullPage_crossPromotionBtn[i].enableBtn(true);
                list_fullPage_crossPromotionBtn[i].updateCPUnitData(validIconList[id]);
            }
            else
            {
                list_fullPage_crossPromotionBtn[i].enableBtn(false);
            }
        }
    }
    /// <summary>
    /// Collects the category's distinct Banner_Panel_Horizontal units in source order.
    /// </summary>
    void loadSmallPromotion()
    {
        List<CPUnitData> l = _categoryTypeMap[currentCategory];
        List<CPUnitData> validBannerList = new List<CPUnitData>();
        for (int i = 0; i < l.Count; ++i)
        {
            if (l[i].cpType == CPType.Banner_Panel_Horizontal && !validBannerList.Contains(l[i]))
            {
                validBannerList.Add(l[i]);
            }
        }
        // A category without a horizontal banner shows no poster.
        btn_smallPromotionPoster.enableBtn(validBannerList.Count > 0);
        if (validBannerList.Count == 0)
        {
            return;
        }
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Count-1
        // can be picked.
        btn_smallPromotionPoster.updateCPUnitData(validBannerList[validBannerList.Count > 1 ? Random.Range(0, validBannerList.Count) : 0]);
    }
    #endregion
    #endregion

    #region CPState Control
    /// <summary>
    /// Returns early when the state is unchanged. currentState is set before the switch, so it
    /// holds the new value even when a branch changes nothing, such as HideToShowCP under a
    /// refusing constraint.
    /// </summary>
    public void setCPState(CrossPromotionViewState cpvs)
    {
        if (currentState == cpvs)
        {
            return;
        }

        currentState = cpvs;
        switch (currentState)
        {
            case CrossPromotionViewState.Disable:
                activeCPUI(false);
                if (OnCPPanelDisabled != null)
                    OnCPPanelDisabled();
                break;
            // Plays the page tween forward, sets the open icon upright, and swaps the icon bar for
            // the category bar and content.
            case CrossPromotionViewState.FullScreenCP:
                activeCPUI(true);
                updateOpenCPIcon(false);
                tt_page.Play(true);
                enableBotPromotionBtn(false);
                enableFullScreenPromotion(true);
                if (OnCPPanelFullScreen != null)
                    OnCPPanelFullScreen();
                break;
            // Plays the page tween in reverse, mirrors the open icon, shows the refreshed icon bar
            // and tears down the full-screen content.
            case CrossPromotionViewState.SmallCP:
                activeCPUI(true);
                updateOpenCPIcon(true);
                tt_page.Play(false);
                enableBotPromotionBtn(true);
                enableFullScreenPromotion(false);
                if (OnCPPanelSmallScreen != null)
                    OnCPPanelSmallScreen();

                break;
            // Points the tween from the start spot to the hidden spot and replays it from the
            // beginning; the panel root is left active.
            case CrossPromotionViewState.HideCP:
                tt_page.from = tran_start;
                tt_page.to = tran_hide;
                tt_page.ResetToBeginning();
                tt_page.Play(true);
                if (OnCPPanelHidden != null)
                    OnCPPanelHidden();
                break;
            // Slides the panel in from the hidden spot over one second; finishTransform then
            // retargets the tween and moves to SmallCP.
            case CrossPromotionViewState.HideToShowCP:
                if (externalActivateCPPanelConstraint == null || externalActivateCPPanelConstraint())
                {
                    activeCPUI(true);
                    tt_page.duration = 1.0f;
                    tt_page.from = tran_hide;
                    tt_page.to = tran_start;
                    tt_page.ResetToBeginning();
                    tt_page.Play(true);
                    enableBotPromotionBtn(true);
                    enableFullScreenPromotion(false);
                    if (OnCPPanelShown != null)
                        OnCPPanelShown();
                }
                break;
        }
    }
    /// <summary>
    /// Passing null removes the constraint, so the panel may show on the next config callback.
    /// </summary>
    public void setExternalCPActivateConstraint(ExternalActivateCPPanelConstraint func)
    {
        externalActivateCPPanelConstraint = func;
    }
    /// <summary>
    /// Previous is enabled above page 0, and next is enabled below the last page. Example with 3
    /// pages: page 0 disables previous and page 2 disables next. With 0 pages, next is disabled on
    /// page 0.
    /// </summary>
    void btnChecking()
    {
        if (currentPage > 0)
        {
            btn_previousPage.enableBtn(true);
        }
        else
        {
            btn_previousPage.enableBtn(false);
        }
        if (currentPage >= currentCategoryOwnedPage - 1)
        {
            btn_nextPage.enableBtn(false);
        }
        else
        {
            btn_nextPage.enableBtn(true);
        }
    }

    /// <summary>
    /// A y scale of -1 mirrors the icon vertically; small mode gets the mirrored icon.
    /// </summary>
    void updateOpenCPIcon(bool b)
    {
        go_openCPIcon.transform.localScale = new Vector3(1, b ? -1 : 1, 1);
    }
    #endregion

    #region Editor Utility
    /// <summary>
    /// Editor context-menu helper that rebuilds the bottom button list from the container's
    /// children in hierarchy order, which decides which Icon_Bar unit each button receives.
    /// </summary>
    [ContextMenu("Get Bot CP Btn")]
    void getBotCPBtn()
    {
        CrossPromotionGenericBtn[] cpgb = go_BotBtnContainer.GetComponentsInChildren<CrossPromotionGenericBtn>();
        list_bot_crossPromotionBtn = new List<CrossPromotionGenericBtn>();

        for (int i = 0; i < cpgb.Length; ++i)
        {
            list_bot_crossPromotionBtn.Add(cpgb[i]);
        }
    }
    /// <summary>
    /// Same as getBotCPBtn, for the full-page icon buttons; their order sets the index mapping in
    /// loadFullPageIcon, and their count sets the page size.
    /// </summary>
    [ContextMenu("Get Full Page Btn")]
    void getFullPageCPBtn()
    {
        CrossPromotionGenericBtn[] cpgb = go_fullPageBtnContainer.GetComponentsInChildren<CrossPromotionGenericBtn>();
        list_fullPage_crossPromotionBtn = new List<CrossPromotionGenericBtn>();

        for (int i = 0; i < cpgb.Length; ++i)
        {
            list_fullPage_crossPromotionBtn.Add(cpgb[i]);
        }
    }
    #endregion

    /// <summary>
    /// Sorts null profiles first, then by ascending order, so orders 3 and 1 put the order-1
    /// profile first. List.Sort is not stable, so profiles with equal order may end up in any
    /// relative order.
    /// </summary>
    int checkCategoryOrder(CPCategoryProfile cpcp1, CPCategoryProfile cpcp2)
    {
        if (cpcp1 == null)
        {
            if (cpcp2 == null)
            {
                return 0;
            }
            return -1;
        }
        else
        {
            if (cpcp2 == null)
            {
                return 1;
            }
            return cpcp1.order.CompareTo(cpcp2.order);
        }
    }

    /// <summary>
    /// Acts only after the slide-in. It retargets the tween from start to end with a 0.25 second
    /// duration and resets it without playing, so later SmallCP and FullScreenCP plays move between
    /// those two spots.
    /// </summary>
    public void finishTransform()
    {
        if (currentState == CrossPromotionViewState.HideToShowCP)
        {
            tt_page.duration = 0.25f;
            tt_page.from = tran_start;
            tt_page.to = tran_end;
            tt_page.ResetToBeginning();
            setCPState(CrossPromotionViewState.SmallCP);
        }
    }

    /// <summary>
    /// False while full screen is open or while a server connection is reported.
    /// </summary>
    public bool canClick()
    {
        return currentState != CrossPromotionViewState.FullScreenCP && !isConnectinServer();
    }

    /// <summary>
    /// Returns a constant false, so the click guards above let every click through.
    /// </summary>
    public bool isConnectinServer()
    {
        return false;
    }
}
