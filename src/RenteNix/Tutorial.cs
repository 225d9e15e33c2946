/*
 * Shows guided tutorial steps over the home or game scene, depending on mode. Start gathers
 * candidate target objects for the mode. CheckShowTutorial asks for the due step and checks it
 * against the open windows; ShowTutorial then places the arrow, spotlight, shade and queen text at
 * the target. It moves the target into the tutorial layer and limits UI raycasts to that layer. A
 * click on the target, or any touch for clickEnd steps, calls HideTutorial. When the component is
 * destroyed, the step in progress is stored as seen under tut_ plus its ID.
 */
using UnityEngine;
using System.Collections.Generic;
using LunaInjections;
using SolvoTix;

namespace RenteNix
{
    public partial class Tutorial : MonoBehaviourGM
    {
        [Space(10.0f)]
        public TutorialMode mode = TutorialMode.game;
        [Header("Home")]
        public List<GameObject> homeItems = new List<GameObject>();
        [Header("Game")]
        public List<GameObject> gameItems = new List<GameObject>();

        [Space(10.0f)]
        public AlphaHelper arrow;
        public AlphaHelper queen;
        public AlphaHelper shade;
        public tk2dTextMesh tutText;
        public GameObject spotlight;

        /// <summary>
        /// The target's layer before ShowTutorial moves it to the tutorial layer.
        /// </summary>
        private int objLayer = -1;
        /// <summary>
        /// Stays -1 until a step is shown, then holds that step's group.
        /// </summary>
        private int actualGroup = -1;
        private bool tutorialActive;
        private string activeID;
        private TutInfo activeTutInfo;

        private GameObject tutObject;
        private float shadeAlpha = 0.7f;
        private int windowLayer = -1;

        private bool clickEnd;
        private tk2dUICamera uiCamera;

        private Windows windows;

        private bool waitForTutorial = true;

        private Highlight arrowHighlight;

        public bool IsActive
        {
            get
            {
                return tutorialActive;
            }
        }

        public int ActualGroup
        {
            get
            {
                return actualGroup;
            }
        }

        private void Awake()
        {
            Libs.Assert.IsAssigned(arrow);
            Libs.Assert.IsAssigned(shade);
            Libs.Assert.IsAssigned(spotlight);
            GameObject wo = GameObject.FindGameObjectWithTag("windows");
            if (wo)
            {
                windows = wo.gameObject.GetComponent<Windows>();
                wo = null;
            }
            Libs.Assert.IsAssigned(windows);
            uiCamera = Camera.main.GetComponent<tk2dUICamera>();
            // Builds the spotlight as a centered 200-vertex polygon, 400 by 350, facing Z; it
            // stays hidden until a step is shown.
            PlaneDescription pd = new PlaneDescription();
            pd.NormalAxis = PlaneDescription.AxisEnum.Z;
            pd.PolygonVertices = 200;
            pd.Center = true;
            pd.Size = new Vector2(400.0f, 350.0f);
            PlaneUtil.Generate(pd, spotlight);
            pd = null;
            spotlight.Deactivate();
            windowLayer = LayerMask.NameToLayer("window");
        }

        private void Start()
        {
            gm.tutorial.FindGameObjects(mode, OnGetGameObject);
        }

        /// <summary>
        /// Targets arrive through this callback from FindGameObjects and go into the list for the
        /// current mode.
        /// </summary>
        private void OnGetGameObject(GameObject go)
        {
            switch (mode)
            {
                case TutorialMode.game:
                    gameItems.Add(go);
                    break;
                case TutorialMode.home:
                    homeItems.Add(go);
                    break;
            }
        }

        private void Update()
        {
            if (!tutorialActive)
                return;
            // Steps with clickEnd close on any touch, not only on a click on the target.
            if (clickEnd && (Input.touchCount > 0))
            {
                HideTutorial();
            }
        }

        private void GoogleAnalyticsFirstPassEvent()
        {
            if (!string.IsNullOrEmpty(activeTutInfo.firstPass))
                Utils.GoogleAnalyticFirstPassEvent(activeTutInfo.firstPass);
        }

        /// <summary>
        /// Only checks whether a step is due, without showing it.
        /// </summary>
        public bool WannaShowTutorial()
        {
            var a = WannaShowTutorial(mode);
            bool suc = a != null;
            a = null;
            return suc;
        }

        /// <summary>
        /// A step tied to a window is shown only while that named window is open and active. Any
        /// other step needs all windows closed. Example: with window shop named, an open active
        /// shop passes; an open bank window, or no window at all, yields null.
        /// </summary>
        private TutInfo WannaShowTutorial(TutorialMode mode, bool checkActive = true)
        {
            if (checkActive)
                if (tutorialActive)
                    return null;
            TutInfo ti = gm.tutorial.CheckShowTutorial(mode, windows);
            if (ti == null)
                return null;
            if (!string.IsNullOrEmpty(ti.window))
            {
                if (!windows.WindowOpened())
                {
                    ti = null;
                    return null;
                }
                if ((windows.OpenedWindowName() == ti.window) && (windows.WindowOpenedAndActive()))
                    return ti;
            }
            if (windows.WindowOpened())
            {
                ti = null;
                return null;
            }
            return ti;
        }

        public bool CheckShowTutorial()
        {
            return CheckShowTutorial(mode);
        }

        private bool CheckShowTutorial(TutorialMode mode)
        {
            var ti = WannaShowTutorial(mode);
            if (ti == null)
                return false;
            return ShowTutorial(ti, false);
        }

        /// <summary>
        /// Returns null when no target is found, which makes ShowTutorial give up. In game mode a
        /// clickObject tag overrides the first list item tagged with the step ID; home mode
        /// searches the whole scene by tag.
        /// </summary>
        private GameObject GetTutorialObject(TutInfo ti)
        {
            GameObject go = null;
            switch (mode)
            {
                case TutorialMode.game:
                    foreach (GameObject item in gameItems)
                    {
                        if (item.tag == ti.id)
                        {
                            go = item;
                            break;
                        }
                    }
                    if (!string.IsNullOrEmpty(ti.clickObject))
                    {
                        go = GameObject.FindGameObjectWithTag(ti.clickObject);
                    }
                    break;
                case TutorialMode.home:
                    go = GameObject.FindWithTag(ti.id);
                    break;
            }
            return go;
        }

        /// <summary>
        /// Direction 1 flips the arrow vertically and -2 turns it by -90 degrees; every other value
        /// keeps the default pose.
        /// </summary>
        private void InitArrow(int dir)
        {
            Vector3 scale = Vector3.one;
            Quaternion rotation = Quaternion.identity;
            switch (dir)
            {
                case 1:
                    scale = new Vector3(1.0f, -1.0f, 1.0f);
                    break;
                case -2:
                    rotation = Quaternion.Euler(0, 0, -90);
                    break;
            }
            arrow.transform.rotation = rotation;
            arrow.transform.localScale = scale;
        }

        /// <summary>
        /// With nextMode true, the arrow, spotlight and queen tween in 0.6 s from the previous
        /// step; otherwise the shade, arrow and queen fade in from scratch. Returns false, with
        /// nothing shown, when no target exists.
        /// </summary>
        private bool ShowTutorial(TutInfo ti, bool nextMode)
        {
            // Cleared first so that a missing target does not leave Update closing on touch.
            clickEnd = false;
            GameObject tgo = GetTutorialObject(ti);
            if (tgo == null)
                return false;
            tutObject = null;
            clickEnd = ti.clickEnd;
            Highlight hl = null;
            tk2dUIItem ui = tgo.GetComponent<tk2dUIItem>();
            if (ui)
            {
                // Only targets with a tk2dUIItem get click handling and the optional highlight.
                ui.OnClick += HideTutorial;
                if (ti.wannaHighlight)
                {
                    tk2dSprite ts = null;
                    // The highlight goes on the target's own sprite, or on the first sprite among
                    // its children; without one, no highlight is added.
                    ts = Exts.Get2dSprite(tgo);
                    if (ts == null)
                        ts = tgo.GetComponentInChildren<tk2dSprite>();
                    if (ts != null)
                    {
                        hl = ts.gameObject.AddComponent<Highlight>();
                        hl.value = 0.8f;
                    }
                }
                if (hl != null)
                {
                    hl.StartEffect(HighlightMode.lightUp);
                    // The handler takes itself off with the highlight it removes.
                    System.Action stopHighlight = null;
                    stopHighlight = () =>
                    {
                        ui.OnClick -= stopHighlight;
                        if (hl != null)
                        {
                            hl.StopEffect();
                            Destroy(hl);
                        }
                    };
                    ui.OnClick += stopHighlight;
                }
            }
            objLayer = tgo.layer;
            int tutLayer = LayerMask.NameToLayer("tutorial");
            // From here, UI raycasts hit only the tutorial layer. The target joins that layer only
            // after the shade fade or the arrow tween completes.
            uiCamera.AssignRaycastLayerMask(1 << tutLayer);
            actualGroup = ti.group;
            tutObject = tgo;
            activeID = ti.id;
            activeTutInfo = ti;
            // The arrow sits at the target plus xDiff and yDiff at z -6, while the spotlight stays
            // centred on the target. Example: a target at (100, 50) with yDiff 80 puts the arrow
            // at (100, 130, -6).
            Vector3 pos = tgo.transform.position;
            Vector3 spotlightPos = pos;
            pos.x += ti.xDiff;
            pos.y += ti.yDiff;
            pos.z = -6.0f;
            // The previous arrow highlight is removed so that StartArrowHighlight never leaves two
            // on the arrow.
            if (arrowHighlight)
            {
                Destroy(arrowHighlight);
                arrowHighlight = null;
            }
            if (nextMode)
            {
                float animTime = 0.6f;
                LeanTween.move(arrow.gameObject, pos, animTime).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
                {
                    InitArrow(ti.dir);
                    StartArrowHighlight();
                    tgo.layer = tutLayer;
                });
                if (!string.IsNullOrEmpty(ti.text))
                {
                    tutText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Tutorial." + ti.id);
                }
                // A step without text has no queen, as when it is shown on its own.
                if (string.IsNullOrEmpty(ti.text))
                {
                    queen.Hide();
                }
                else if (queen.gameObject.activeSelf)
                {
                    LeanTween.moveLocalY(queen.gameObject, ti.qyDiff, animTime).setEase(LeanTweenType.easeInOutQuad);
                }
                else
                {
                    queen.gameObject.SetLocalPositionY(ti.qyDiff);
                    queen.Show(null, 0.6f);
                }
                // The spotlight keeps its own depth while it follows the target.
                spotlightPos.z = spotlight.transform.position.z;
                LeanTween.move(spotlight, spotlightPos, animTime).setEase(LeanTweenType.easeInOutQuad);
            }
            else
            {
                shade.Show(shadeAlpha, () =>
                {
                    tgo.layer = tutLayer;
                }, 0.6f);
                InitArrow(ti.dir);
                arrow.gameObject.transform.position = pos;
                arrow.Show(StartArrowHighlight, 0.6f);
                spotlight.transform.position = spotlightPos;
                spotlight.SetLocalPositionZ(0.0f);
                spotlight.Activate();
                queen.gameObject.SetLocalPositionY(ti.qyDiff);
                if (!string.IsNullOrEmpty(ti.text))
                {
                    tutText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Tutorial." + ti.id);
                    queen.Show(null, 0.6f);
                }
            }
            tutorialActive = true;
            return true;
        }

        /// <summary>
        /// A step still in progress at destruction is stored as seen, so it is not offered again.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (!string.IsNullOrEmpty(activeID))
                Storage.SetBool("tut_" + activeID, true);
            uiCamera = null;
            activeTutInfo = null;
        }

        private void StartArrowHighlight()
        {
            arrowHighlight = arrow.gameObject.AddComponent<Highlight>();
            // The rotated arrow (direction -2) bounces sideways; all others bounce up and down.
            arrowHighlight.value = 40.0f;
            if (activeTutInfo != null)
            {
                switch (activeTutInfo.dir)
                {
                    case -2:
                        arrowHighlight.StartEffect(HighlightMode.leftRight);
                        break;
                    default:
                        arrowHighlight.StartEffect(HighlightMode.upDown);
                        break;
                }
            }
            else
                arrowHighlight.StartEffect(HighlightMode.upDown);
        }
    }
}
