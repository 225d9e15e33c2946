/*
 * Lays out, lights and animates progress points along one of two fixed curved paths between two
 * levels. Init runs once: it builds a spline from a path table moved to centered coordinates,
 * places clones of the levelPoint template along it, and calls RefreshPoints. RefreshPoints lights
 * points from gm.ActualLevel and gm.ActualExperience and parks the shared arrow on the point for
 * the current level. A point counts as lit only through its sprite name, which every check here
 * reads back. The save methods turn lit points off and keep them in highlightedPoints, so that
 * AnimateRemainingPoints can light them again one by one and then show the arrow; AnimatePoints
 * does the same over all points.
 */
using System;
using System.Collections.Generic;
using Libs;
using kube.rf;

namespace RenteNix {
// -----------------------------------------------
public class LevelProgress : MonoBehaviourGM {
  public enum LineMode {
    line1,
    line2
  };

  [UnityEngine.Space(height:10)]
  public tk2dSprite levelPoint;
  [UnityEngine.HideInInspector]
  public UnityEngine.GameObject levelProgressArrow;

  LineMode mode;
  /// <summary>
  /// Size of the path sprite in the units of the tables below; Init uses it to move table points
  /// from an origin at the top left with y growing down to a centered origin with y growing up.
  /// </summary>
  float spriteWidth = 165;
  float spriteHeight = 230;
  /// <summary>
  /// Init converts the selected table in place, so the conversion must run only once per instance;
  /// the inited guard in Init keeps it that way.
  /// </summary>
  UnityEngine.Vector3[] line1Positions = new UnityEngine.Vector3[] {
                  new UnityEngine.Vector3(0, 204),
                  new UnityEngine.Vector3(0, 204),
                  new UnityEngine.Vector3(11, 208),
                  new UnityEngine.Vector3(18, 210),
                  new UnityEngine.Vector3(27, 211),
                  new UnityEngine.Vector3(37, 211),
                  new UnityEngine.Vector3(46, 211),
                  new UnityEngine.Vector3(53, 209),
                  new UnityEngine.Vector3(66, 206),
                  new UnityEngine.Vector3(75, 201),
                  new UnityEngine.Vector3(82, 195),
                  new UnityEngine.Vector3(87, 185),
                  new UnityEngine.Vector3(89, 176),
                  new UnityEngine.Vector3(90, 167),
                  new UnityEngine.Vector3(90, 153),
                  new UnityEngine.Vector3(87, 143),
                  new UnityEngine.Vector3(85, 132),
                  new UnityEngine.Vector3(81, 118),
                  new UnityEngine.Vector3(77, 106),
                  new UnityEngine.Vector3(74, 94),
                  new UnityEngine.Vector3(70, 83),
                  new UnityEngine.Vector3(66, 73),
                  new UnityEngine.Vector3(64, 61),
                  new UnityEngine.Vector3(64, 50),
                  new UnityEngine.Vector3(69, 38),
                  new UnityEngine.Vector3(77, 28),
                  new UnityEngine.Vector3(86, 23),
                  new UnityEngine.Vector3(99, 19),
                  new UnityEngine.Vector3(108, 19),
                  new UnityEngine.Vector3(116, 20),
                  new UnityEngine.Vector3(130, 23),
                  new UnityEngine.Vector3(140, 25),
                  new UnityEngine.Vector3(149, 27),
                  new UnityEngine.Vector3(159, 29),
                  new UnityEngine.Vector3(162, 30),
                  new UnityEngine.Vector3(162, 30)
  };
  UnityEngine.Vector3[] line2Positions = new UnityEngine.Vector3[] {
                  new UnityEngine.Vector3(0, 40),
                  new UnityEngine.Vector3(0, 40),
                  new UnityEngine.Vector3(8,  44),
                  new UnityEngine.Vector3(15, 46),
                  new UnityEngine.Vector3(22, 46),
                  new UnityEngine.Vector3(29, 45),
                  new UnityEngine.Vector3(39, 43),
                  new UnityEngine.Vector3(47, 41),
                  new UnityEngine.Vector3(57, 37),
                  new UnityEngine.Vector3(64, 36),
                  new UnityEngine.Vector3(72, 35),
                  new UnityEngine.Vector3(79, 36),
                  new UnityEngine.Vector3(85, 38),
                  new UnityEngine.Vector3(91, 42),
                  new UnityEngine.Vector3(97, 48),
                  new UnityEngine.Vector3(100, 55),
                  new UnityEngine.Vector3(103, 61),
                  new UnityEngine.Vector3(104, 71),
                  new UnityEngine.Vector3(102, 82),
                  new UnityEngine.Vector3(98, 88),
                  new UnityEngine.Vector3(93, 98),
                  new UnityEngine.Vector3(85, 106),
                  new UnityEngine.Vector3(79, 113),
                  new UnityEngine.Vector3(71, 120),
                  new UnityEngine.Vector3(65, 126),
                  new UnityEngine.Vector3(58, 132),
                  new UnityEngine.Vector3(52, 142),
                  new UnityEngine.Vector3(50, 150),
                  new UnityEngine.Vector3(49, 160),
                  new UnityEngine.Vector3(51, 171),
                  new UnityEngine.Vector3(54, 177),
                  new UnityEngine.Vector3(57, 185),
                  new UnityEngine.Vector3(62, 189),
                  new UnityEngine.Vector3(69, 194),
                  new UnityEngine.Vector3(77, 197),
                  new UnityEngine.Vector3(83, 198),
                  new UnityEngine.Vector3(91, 199),
                  new UnityEngine.Vector3(98, 198),
                  new UnityEngine.Vector3(106, 196),
                  new UnityEngine.Vector3(116, 194),
                  new UnityEngine.Vector3(125, 191),
                  new UnityEngine.Vector3(132, 188),
                  new UnityEngine.Vector3(141, 184),
                  new UnityEngine.Vector3(149, 181),
                  new UnityEngine.Vector3(155, 179),
                  new UnityEngine.Vector3(164, 177),
                  new UnityEngine.Vector3(164, 177)
  };

  /// <summary>
  /// Refers to one of the two tables above, not a copy.
  /// </summary>
  UnityEngine.Vector3[] positions;
  List<tk2dSprite> points = new List<tk2dSprite>();
  /// <summary>
  /// Lit points that a save method turned off, waiting for AnimateRemainingPoints to light them
  /// again.
  /// </summary>
  List<tk2dSprite> highlightedPoints = new List<tk2dSprite>();
  /// <summary>
  /// The level the path starts from; RefreshPoints counts each point's level from it.
  /// </summary>
  int firstLevel;
  bool inited;

  /// <summary>
  /// Both properties scan every point on each call and treat a point as lit when its sprite is
  /// named progressPoint_on.
  /// </summary>
  public bool HasActivePoints {
    get {
      foreach(var p in points) {
        if (p.CurrentSprite.name == "progressPoint_on") {
          return true;
        }
      }
      return false;
    }
  }

  public int NumberOfActivePoints {
    get {
      int ret = 0;
      foreach(var p in points) {
        if (p.CurrentSprite.name == "progressPoint_on") {
          ret++;
        }
      }
      return ret;
    }
  }

  // ----------------------------------------
  void Awake() {
    Assert.IsAssigned(levelPoint);
  }

  // ----------------------------------------
  void Start() {
    levelPoint.Deactivate();
  }

  // ----------------------------------------
  void Update() {
  }

  /// <summary>
  /// Set when a save method hid the arrow; AnimateRemainingPoints then waits 0.5 s instead of 1 s
  /// before enlarging it.
  /// </summary>
  bool arrowSaved;
  public void Init(int prevLevel, int currLevel, bool wantLine1) {
    // A second call only refreshes; its levels and path choice are ignored, since the points
    // already exist and the table is already converted.
    if (inited) {
      RefreshPoints();
      return;
    }
    inited = true;
    mode = wantLine1 ? LineMode.line1 : LineMode.line2;
    var sprite = gameObject.Get2dSprite();
    if (sprite) {
      sprite.SetSprite(wantLine1 ? "progressline_01" : "progressline_02");
    }

    // Example: prevLevel 5 and currLevel 8 give (3 - 1) * 2 + 1 = 5 points.
    int pointsCount = currLevel - prevLevel;
    pointsCount--; // one point is arrow
    pointsCount *= 2; // every second point is bigger number
    pointsCount++; // last alaways second point
    firstLevel = prevLevel;

    float halfSpriteWidth = spriteWidth * 0.5f;
    float halfSpriteHeight = spriteHeight * 0.5f;

    positions = wantLine1 ? line1Positions : line2Positions;

    // Example for the first line2 entry (0, 40): x becomes 0 - 82.5 = -82.5 and y becomes 230 - 40
    // - 115 = 75.
    for (int i = 0; i < positions.Length; ++i) {
      positions[i].x -= halfSpriteWidth;
      positions[i].y = spriteHeight - positions[i].y - halfSpriteHeight;
    }

    var spline = new LTSpline(positions);
    // Points sit at spline fractions dist, 2 * dist, up to pointsCount * dist, so none lies on
    // either end; with 5 points, dist is 1/6 and they run from 1/6 to 5/6.
    float dist = 1.0f / (pointsCount + 1);
    for (int i = 0; i < pointsCount; ++i) {
      // The template is hidden in Start, so each clone is activated explicitly below.
      var point = UnityEngine.Object.Instantiate(levelPoint);
      point.name = "point_" + i;
      point.transform.parent = transform;
      float val = i * dist + dist;
      var pos = spline.point(val);
      pos.z = -0.2f;
      point.transform.localPosition = pos;
      // Even indices are the half-level points that RefreshPoints checks against experience; they
      // are drawn at 0.7 scale.
      if (i % 2 == 0) {
        point.transform.localScale = new UnityEngine.Vector3(0.7f, 0.7f, 0.7f);
      }
      points.Add(point);
      point.Activate();
    }

    RefreshPoints();
  }

  /// <summary>
  /// Lights each unlit point in list order, waiting on WaitForSpeed before each one; currSpeed,
  /// clamped at time, is passed to that wait.
  /// </summary>
  public System.Collections.IEnumerator AnimatePoints(float time, UnityEngine.GameObject particleEffect = null, UnityEngine.AudioSource sound = null, Tutorial tut = null, Windows win = null) {
    var currSpeed = 0.0f;

    // currSpeed grows by time * fixedDeltaTime per pass, so there are about 1 / fixedDeltaTime
    // passes whatever time is. Example: 50 passes at 0.02. Passes go on while a point is unlit.
    while (currSpeed < time || points.Exists(p => p.CurrentSprite.name != "progressPoint_on")) {
      currSpeed += time * UnityEngine.Time.fixedDeltaTime;
      currSpeed = (currSpeed > time) ? time : currSpeed;
      foreach (var point in points) {
        if (point.CurrentSprite.name == "progressPoint_on") {
          continue;
        }
        // While a tutorial is active or a window is open, each unlit point costs one frame and is
        // skipped; a later pass of the outer loop returns to it.
        if (CheckTutorialActive(tut)) {
          yield return null;
          continue;
        }
        if (CheckWindowsOpened(win)) {
          yield return null;
          continue;
        }
        // The point is hidden during the wait and shown again lit, with a copy of the particle
        // effect parented at its center and the sound played only if it is not already playing.
        point.Deactivate();
        yield return new WaitForSpeed(currSpeed);
        point.Activate();
        point.SetSprite("progressPoint_on");
        if (particleEffect) {
          var go = UnityEngine.GameObject.Instantiate(particleEffect);
          go.transform.parent = point.gameObject.transform;
          go.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
          var ps = go.GetComponent<UnityEngine.ParticleSystem>();
          if (ps) {
            ps.Clear();
          }
        }
        if (sound && !sound.isPlaying) {
          sound.Play();
        }
      }
    }
  }

  bool CheckTutorialActive(Tutorial tut) {
    return tut != null && tut.IsActive;
  }

  bool CheckWindowsOpened(Windows win) {
    return win != null && win.WindowOpened();
  }

  /// <summary>
  /// Works like AnimatePoints, but only over highlightedPoints and without hiding points during the
  /// wait. Afterwards, if any points were held and an arrow exists, it shows the arrow, enlarges it
  /// to double size for 0.5 s, restores its position and size, and starts its up-down Highlight.
  /// OnEnd runs at the end even when nothing was held.
  /// </summary>
  public System.Collections.IEnumerator AnimateRemainingPoints(float time, UnityEngine.GameObject particleEffect = null, UnityEngine.AudioSource sound = null, Tutorial tut = null, Windows win = null, Action OnEnd = null) {
    var currSpeed = 0.0f;

    // As in AnimatePoints, passes go on while a saved point is unlit.
    while (currSpeed < time || highlightedPoints.Exists(p => p.CurrentSprite.name != "progressPoint_on")) {
      currSpeed += time * UnityEngine.Time.fixedDeltaTime;
      currSpeed = (currSpeed > time) ? time : currSpeed;
      foreach (var point in highlightedPoints) {
        if (point.CurrentSprite.name == "progressPoint_on") {
          continue;
        }
        if (CheckTutorialActive(tut)) {
          yield return null;
          continue;
        }
        if (CheckWindowsOpened(win)) {
          yield return null;
          continue;
        }
        yield return new WaitForSpeed(currSpeed);
        point.SetSprite("progressPoint_on");
        if (particleEffect) {
          var go = UnityEngine.GameObject.Instantiate(particleEffect);
          go.transform.parent = point.gameObject.transform;
          go.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
          var ps = go.GetComponent<UnityEngine.ParticleSystem>();
          if (ps) {
            ps.Clear();
          }
        }
        if (sound && !sound.isPlaying) {
          sound.Play();
        }
      }
    }

    if (highlightedPoints.Count > 0 && levelProgressArrow) {
      // Kept so the arrow's position can be written back after the enlarged pause.
      var rectPos = levelProgressArrow.transform.localPosition;
      levelProgressArrow.SetActive(true);
      yield return new UnityEngine.WaitForSeconds(arrowSaved ? 0.5f : 1f);
      levelProgressArrow.transform.localScale = new UnityEngine.Vector3(2, 2, 2);
      yield return new UnityEngine.WaitForSeconds(0.5f);
      levelProgressArrow.transform.localPosition = rectPos;
      levelProgressArrow.transform.localScale = new UnityEngine.Vector3(1, 1, 1);

      // The arrow is shared by the paths, so its bounce is added once and started again.
      var h = levelProgressArrow.GetComponent<Highlight>();
      if (!h)
        h = levelProgressArrow.AddComponent<Highlight>();
      h.value = 5f;
      h.playOnEnable = true;
      h.mode = HighlightMode.upDown;
      h.StartEffect(HighlightMode.upDown);
    }

    if (OnEnd != null) {
      OnEnd();
    }
  }

  /// <summary>
  /// Also clears the shared lastLevelProgressInfo, which SaveLastProgress reads and which must be
  /// set again before that runs.
  /// </summary>
  public void ResetPoints() {
    foreach(var point in points) {
      point.SetSprite("progressPoint_off");
    }
    GameManagerStatics.lastLevelProgressInfo = null;
  }

  /// <summary>
  /// Adds to highlightedPoints without clearing it first, so each lit point is turned off and kept,
  /// and a visible arrow is hidden and remembered.
  /// </summary>
  public void SavePointsAndDisable() {
    foreach(var point in points) {
      if (point.CurrentSprite.name == "progressPoint_on") {
        highlightedPoints.Add(point);
        point.SetSprite("progressPoint_off");
      }
    }
    if (levelProgressArrow && levelProgressArrow.activeSelf) {
      levelProgressArrow.Deactivate();
      arrowSaved = true;
    }
  }

  /// <summary>
  /// Keeps only lit points from index lastLevelProgressInfo.Item2 onward, and lastLevelProgressInfo
  /// must not be null here. If the arrow exists but is already hidden, nothing is kept and the list
  /// stays empty.
  /// </summary>
  public void SaveLastProgress() {
    highlightedPoints.Clear();
    if (levelProgressArrow && !levelProgressArrow.activeSelf) {
      return;
    }
    for (int i = GameManagerStatics.lastLevelProgressInfo.Item2; i < points.Count; ++i) {
      if (points[i].CurrentSprite.name == "progressPoint_on") {
        highlightedPoints.Add(points[i]);
        points[i].SetSprite("progressPoint_off");
      }
    }
    if (highlightedPoints.Count > 0 && levelProgressArrow && levelProgressArrow.activeSelf) {
      levelProgressArrow.Deactivate();
      arrowSaved = true;
    }
  }

  /// <summary>
  /// Even points stand for reaching half of a level and odd points for reaching the next level;
  /// howManyPoints grows after each odd point. Example: firstLevel 5 with five points gives levels
  /// 5 half, 6, 6 half, 7, 7 half. levelProgressArrow must be assigned before this runs.
  /// </summary>
  public void RefreshPoints() {
    bool setArrow = false;
    int howManyPoints = 0;
    for (int i = 0; i < points.Count; ++i) {
      var point = points[i];
      if (i % 2 == 0) {
        int nextLevel = firstLevel + howManyPoints;
        // An even point is on once the player has passed its level, or is at that level with
        // ActualExperience of at least half of GetLevelExperienceSize; for example, a size of 1000
        // needs 500.
        bool active = (int)gm.ActualLevel > nextLevel;
        if (nextLevel == (int)gm.ActualLevel && !active) {
          Int64 levelSize = gm.GetLevelExperienceSize(nextLevel);
          active = gm.ActualExperience >= (levelSize * 0.5f);
          if (active && !setArrow) {
            setArrow = true;
            levelProgressArrow.SetParent(point.gameObject);
            levelProgressArrow.transform.localPosition = new UnityEngine.Vector3(0, 5f, -0.2f);
            levelProgressArrow.Activate();
          }
        }
        point.SetSprite(active ? "progressPoint_on" : "progressPoint_off");
      } else {
        int nextLevel = firstLevel + howManyPoints + 1;
        bool active = (int)gm.ActualLevel >= nextLevel;
        point.SetSprite(active ? "progressPoint_on" : "progressPoint_off");
        // Later placements replace earlier ones. Example at level 6 from firstLevel 5: below half
        // experience, indices 0 and 1 light and the arrow sits on index 1; at half or more, index
        // 2 also lights and the arrow moves to it.
        if (nextLevel == (int)gm.ActualLevel && !setArrow) {
          levelProgressArrow.SetParent(point.gameObject);
          levelProgressArrow.transform.localPosition = new UnityEngine.Vector3(0, 5f, -0.2f);
          levelProgressArrow.Activate();
        }
      }
      if (i % 2 == 1) {
        howManyPoints++;
      }
    }
  }

  // ----------------------------------------
  override public void OnDestroy()
  {
    // Drops the template and arrow references after the base cleanup.
    base.OnDestroy();
    levelPoint = null;
    levelProgressArrow = null;
  }
}

} // namespace RenteNix
