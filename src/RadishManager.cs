/*
 * Drives the scrolling climb stage. A set of radish body pieces is moved down by each scroll
 * amount. Once a piece falls far enough, it is lifted three spacings, given the next stage block
 * and optional ailment block, and re-skinned as state moves through White, ChangeGreen, Green,
 * ChangeEnd and End. Initialize must run first to load sprites, measure the spacing and plan
 * sparrows; LoadGorilla then creates the optional gorilla. Each Scroll adds to the total height,
 * advances the state, spawns at most one sparrow, and moves the pieces, grounds and gorilla, until
 * the top piece reaches y 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class RadishManager : SingletonMonoBehaviour<RadishManager>
{
    /// <summary>
    /// Set by Initialize; Scroll, LoadGorilla and the gorilla methods all read it.
    /// </summary>
    private StageData myStageData;
    public Image gorillaIconImage;
    /// <summary>
    /// Recycled body pieces. The gap between elements 0 and 1 becomes the spacing used for all of
    /// them, so at least two are required.
    /// </summary>
    public SpriteRenderer[] radishSpriteRenderers;
    public SpriteRenderer[] groundSpriteRenderers;
    public Transform[] farGroundObjects;
    public Transform[] groundObjects;
    public ItemLevel itemLevelPrefab;

    /// <summary>
    /// Fraction of the stage height after which pieces turn green. For example, 0.75 on a stage of
    /// height 100 switches once totalScrollHeight reaches 75.
    /// </summary>
    [Header("白大根の割合")]
    [SerializeField]
    [Range(0, 1)]
    public float whiteRadishProportion = 0.75f;

    /// <summary>
    /// Sparrows are spread over heights from this value up to the stage height.
    /// </summary>
    [Header("障害物発生下限位置")]
    public float spawnObstaclePositionYMin = 4;

    /// <summary>
    /// Far background moves this fraction of each scroll; with 0.25, a scroll of 2 moves it 0.5.
    /// </summary>
    [Header("遠景オブジェクト係数")]
    public float farGroundCoefficient = 0.25f;
    [Header("すずめPrefab")]
    public Sparrow sparrowPrefab;
    public Transform sparrowView;
    /// <summary>
    /// MaxValue keeps Scroll from ever spawning a sparrow unless Initialize finds a positive
    /// sparrowCount and lowers it.
    /// </summary>
    float nextSparrowSpawnHeight = float.MaxValue;

    /// <summary>
    /// Number of stage blocks placed so far, which is also the index of the next block prefab.
    /// </summary>
    int scrollRadishCount = 0;
    public int ScrollRadishCount
    {
        get
        {
            return scrollRadishCount;
        }
    }
    Gorilla gorilla;
    public float GorillaPositionY
    {
        // Returns -10 when LoadGorilla has not created a gorilla.
        get { return gorilla ? gorilla.transform.position.y : -10; }
    }
    /// <summary>
    /// Scroll moves White to ChangeGreen and Green to ChangeEnd. Teleport turns ChangeGreen into
    /// Green and ChangeEnd into End, and ScrollObjects sets NonScrollable.
    /// </summary>
    RadishState state = RadishState.White;
    /// <summary>
    /// Vertical spacing between neighbouring pieces, measured once in Initialize.
    /// </summary>
    float radishDistance;
    float totalScrollHeight;
    public float TotalScrollHeight
    {
        get { return totalScrollHeight; }
    }
    float sparrowInterval;
    int spawnedSparrowCount = 0;
    Transform goalLine;
    public float GoalLinePositionY
    {
        get
        {
            if (goalLine)
            {
                // The goal sits half a spacing below the top piece's pivot; a pivot at y 12 with
                // spacing 4 gives 10.
                return goalLine.position.y - radishDistance * 0.5f;
            }
            else
            {
                // Stays MaxValue until Teleport assigns goalLine in the ChangeEnd case.
                return float.MaxValue;
            }
        }
    }
    public Vector2 RadishTopPosition
    {
        get
        {
            // Needs goalLine, so it is usable only after the ChangeEnd teleport has placed the top
            // piece.
            return goalLine.position.AddX(-2).AddY(-0.2f);
        }
    }

    //白大根
    Sprite radishBodyRoot;
    /// <summary>
    /// Body sprite LoadRadishBody gives every piece and child at the start.
    /// </summary>
    Sprite radishBodyNormal;
    //始まりの緑色付き白大根
    Sprite radishBodyBeginGreen;
    //緑色付き白大根
    Sprite radishBodyGreen;
    /// <summary>
    /// Top piece sprite, used from ChangeEnd on.
    /// </summary>
    Sprite radishBodyTop;

    private void Awake()
    {
        if (CheckInstance())
        {
            return;
        }
    }

    /// <summary>
    /// Must be called before Scroll and LoadGorilla, which depend on the stage data, sprites and
    /// spacing set here.
    /// </summary>
    public void Initialize(StageData stageData)
    {
        myStageData = stageData;
        LoadRadishBody(myStageData);
        // For example, pieces at y 0 and -4 give spacing 4, a wrap threshold of -6 and a lift of
        // 12 on each wrap.
        radishDistance = Mathf.Abs(radishSpriteRenderers[0].transform.position.y - radishSpriteRenderers[1].transform.position.y);

        if (myStageData.sparrowCount > 0)
        {
            // Splits the climb into sparrowCount + 1 equal gaps so sparrows appear at the interior
            // points. Height 100, minimum 4 and 3 sparrows give interval 24 and spawns at 28, 52
            // and 76.
            sparrowInterval = (myStageData.Height - spawnObstaclePositionYMin) / (myStageData.sparrowCount + 1);
            nextSparrowSpawnHeight = spawnObstaclePositionYMin + sparrowInterval;
        }
    }

    /// <summary>
    /// 序盤に実体化されたあと、後で再利用される大根の素体を設定
    /// </summary>
    /// <param name="stageData">ステージ上の大根データ</param>
    private void LoadRadishBody(StageData stageData)
    {
        // The Resources folder named after the radish type must hold Root, Normal, BeginGreen,
        // Green and Top sprites.
        var resourcesDir = "RadishBody/" + stageData.radishSpriteData.radishType;

        radishBodyRoot = Resources.Load<Sprite>(resourcesDir + "/Root");
        radishBodyNormal = Resources.Load<Sprite>(resourcesDir + "/Normal");
        radishBodyBeginGreen = Resources.Load<Sprite>(resourcesDir + "/BeginGreen");
        radishBodyGreen = Resources.Load<Sprite>(resourcesDir + "/Green");
        radishBodyTop = Resources.Load<Sprite>(resourcesDir + "/Top");

        //大根の初期値の設定
        foreach (var radish in radishSpriteRenderers)
        {
            radish.sprite = radishBodyNormal;

            //子オブジェクトのSpriteRendererが対象
            radish.transform.FindAllChildComponent<SpriteRenderer>((child) =>
            {
                child.sprite = radishBodyNormal;
            });
        }

        //根っこ
        foreach (var ground in groundSpriteRenderers)
        {
            ground.sprite = radishBodyRoot;
        }
    }

    /// <summary>
    /// ゴリラのプレハブを動的に作成
    /// </summary>
    public void LoadGorilla()
    {
        if (!myStageData.enabledGorilla)
        {
            return;
        }

        var resourcesDir = "Gorilla/";

        // Only Bronze, Silver and Gold have their own gorilla folder; every other type falls back
        // to Normal.
        switch (myStageData.radishSpriteData.radishType)
        {
            case RadishType.Bronze:
            case RadishType.Silver:
            case RadishType.Gold:
                resourcesDir += myStageData.radishSpriteData.radishType.ToString();
                break;
            default:
                resourcesDir += "Normal";
                break;
        }


        // A gold radish, for example, loads Gorilla/Gold/Gorilla.
        gorilla = Instantiate(Resources.Load<Gorilla>(resourcesDir + "/Gorilla"));
        //　GameObjectのロード、Instantiateで生成したゲームオブジェクトはScene管理の対象外なので、
        UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(gorilla.gameObject, gameObject.scene);
        // Unity moves only root objects between scenes, so the scene move above must come before
        // this parenting; the stage blocks and sparrows follow the same order.
        gorilla.transform.parent = transform;
        gorilla.Initialize(myStageData.gorillaSpeedLevel);
    }

    /// <summary>
    /// 大根のテクスチャをスクロールさせる
    /// </summary>
    /// <param name="scrollHeight">
    /// スクロールした高さ
    /// </param>
    public void Scroll(float scrollHeight)
    {
        // After the top piece reaches the goal, every later scroll is ignored entirely, including
        // grounds, gorilla and sparrows.
        if (state == RadishState.NonScrollable)
        {
            return;
        }

        totalScrollHeight += scrollHeight;

        // For example, 75 scrolled on a stage of height 100 gives a ratio of 0.75.
        var scrollRatio = totalScrollHeight / myStageData.Height;
        switch (state)
        {
            case RadishState.White:
                // The block test also switches once only the last block is left, even if the ratio
                // is still below whiteRadishProportion; with 5 blocks that is after 4 have been
                // placed.
                if (whiteRadishProportion <= scrollRatio || scrollRadishCount >= myStageData.StageBlockCount - 1)
                {
                    state = RadishState.ChangeGreen;
                }
                break;
            case RadishState.Green:
                // TeleportRadish can also reach ChangeEnd first, when the blocks run out during
                // Green.
                if (1 <= scrollRatio)
                {
                    state = RadishState.ChangeEnd;
                }
                break;
        }

        //すずめ生成条件チェック
        if (totalScrollHeight >= nextSparrowSpawnHeight && spawnedSparrowCount < myStageData.sparrowCount)
        {
            spawnedSparrowCount++;
            nextSparrowSpawnHeight += sparrowInterval;
            InstantiateSparrow();
        }


        ScrollObjects(scrollHeight);

    }

    private void ScrollObjects(float scrollHeight)
    {
        //ゴールラインが到達したらスクロールしきる
        if (goalLine)
        {
            // Tests the position after this scroll, so the state flips on the step that would
            // carry the top piece to or below y 0. That step still moves grounds and gorilla, but
            // not the pieces.
            if (goalLine.position.y - scrollHeight <= 0)
            {
                state = RadishState.NonScrollable;
            }
        }

        if (state != RadishState.NonScrollable)
            ScrollRadishSprites(scrollHeight);

        ScrollGrounds(scrollHeight);

        ScrollGorilla(scrollHeight);
    }

    /// <summary>
    /// 大根のスプライトをスクロール
    /// </summary>
    /// <param name="scrollHeight">
    /// スクロールした高さ
    /// </param>
    private void ScrollRadishSprites(float scrollHeight)
    {
        foreach (var radish in radishSpriteRenderers)
        {
            ScrollRadish(radish, scrollHeight);
        }
    }

    /// <summary>
    /// 背景をスクロール
    /// </summary>
    /// <param name="scrollHeight">スクロールした高さ</param>
    private void ScrollGrounds(float scrollHeight)
    {
        foreach (var ground in groundObjects)
        {
            ground.AddPositionY(-scrollHeight);
        }

        foreach (var farGround in farGroundObjects)
        {
            // Moving far objects by a fraction of the scroll makes them lag behind the near ground
            // as a parallax layer.
            farGround.AddPositionY(-scrollHeight * farGroundCoefficient);
        }
    }

    /// <summary>
    /// ゴリラをスクロール
    /// </summary>
    /// <param name="scrollHeight">スクロールした高さ</param>
    private void ScrollGorilla(float scrollHeight)
    {
        if (!myStageData.enabledGorilla)
        {
            return;
        }

        gorilla.transform.AddPositionY(-scrollHeight);
    }

    /// <summary>
    /// 大根をスクロールさせて、その後一定の位置まで行ったらワープする
    /// </summary>
    /// <param name="radish">大根のスプライト</param>
    /// <param name="scrollHeight">スクロールした高さ</param>
    private void ScrollRadish(SpriteRenderer radish, float scrollHeight)
    {
        //下にスクロール
        radish.transform.AddPositionY(-scrollHeight);

        //大根が下にスクロールし過ぎた場合上にワープさせる
        if (-radishDistance * 1.5f <= radish.transform.position.y)
        {
            return;
        }

        // Reached only when the piece is more than one and a half spacings below y 0; with spacing
        // 4 it wraps once y drops under -6.
        TeleportRadish(radish);
    }

    private void TeleportRadish(SpriteRenderer radish)
    {
        // Blocks left from the piece's previous pass are removed before anything new is attached
        // to it.
        CleanObstacles(radish.transform);

        //大根の次のブロックを持ってくる
        if (scrollRadishCount < myStageData.StageBlockCount)
        {
            //障害物を配置
            Transform stageBlock = Instantiate(myStageData.stageBlockPrefabs[scrollRadishCount].transform);
            // GameObjectのロード、Instantiateで生成したゲームオブジェクトはScene管理の対象外なので、
            UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(stageBlock.gameObject, gameObject.scene);
            // With a zero local position, the block sits on the piece's origin and scrolls and
            // wraps with it.
            stageBlock.SetParentKeepState(radish.transform);
            stageBlock.localPosition = Vector3.zero;

            //状態異常ブロックを配置
            if (scrollRadishCount < myStageData.StatusAilmentBlockCount &&
                myStageData.statusAilmentBlockPrefabs[scrollRadishCount] != null)
            {
                // Ailment blocks are optional per index; the condition above skips indexes past
                // their count and null entries.
                Transform statusAilmentBlock = Instantiate(myStageData.statusAilmentBlockPrefabs[scrollRadishCount].transform);
                // GameObjectのロード、Instantiateで生成したゲームオブジェクトはScene管理の対象外なので、
                UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(statusAilmentBlock.gameObject, gameObject.scene);
                statusAilmentBlock.SetParentKeepState(radish.transform);
                statusAilmentBlock.localPosition = Vector3.zero;
            }

            // scrollRadishCount indexes both prefab arrays, so blocks are placed in array order,
            // one per wrap. After StageBlockCount blocks, wraps attach nothing new.
            scrollRadishCount++;

            //ゴリラがここから出現
            if (scrollRadishCount == 2 && myStageData.enabledGorilla)
            {
                // After the second block, the gorilla is placed 4.5 below the point that was at y
                // 0 when scrolling began, for example at -24.5 after 20 units, and starts
                // climbing.
                gorilla.transform.SetPositionY(-TotalScrollHeight - 4.5f);
                gorillaIconImage.enabled = true;
                BeginGorilla();
            }
        }
        else if (state == RadishState.Green)
        {
            // Running out of blocks during Green makes the next lift the top piece, even if the
            // height ratio has not reached 1.
            state = RadishState.ChangeEnd;
        }

        //ワープ
        Teleport(radish);
    }

    /// <summary>
    /// DestroyImmediate removes both kinds of block at once instead of at frame end, before a new
    /// block is parented to the same piece.
    /// </summary>
    private void CleanObstacles(Transform t)
    {
        t.FindAllChildComponent<StageBlock>((StageBlock sb) =>
        {
            DestroyImmediate(sb.gameObject);
        });
        t.FindAllChildComponent<StatusAilmentBlock>((StatusAilmentBlock sab) =>
        {
            DestroyImmediate(sab.gameObject);
        });
    }

    /// <summary>
    /// ワープして大根を配置、大根本体のテクスチャを適切に設定する
    /// </summary>
    private void Teleport(SpriteRenderer radish)
    {
        radish.gameObject.SetActive(true);
        // Lifting by three spacings takes a piece at -6.1 with spacing 4 to 5.9.
        radish.transform.AddPositionY(radishDistance * 3);
        // ChangeGreen and ChangeEnd each skin a single piece and then advance to Green and End, so
        // only one piece shows each transition sprite.
        switch (state)
        {
            case RadishState.ChangeGreen:
                radish.sprite = radishBodyBeginGreen;
                radish.flipY = false;

                //子SpriteRendererを全て取得して変更する
                radish.transform.FindChildComponent<SpriteRenderer>((child) =>
                {
                    child.sprite = radishBodyBeginGreen;
                    child.flipY = false;
                });

                state = RadishState.Green;
                break;
            case RadishState.Green:
                radish.sprite = radishBodyGreen;
                radish.transform.FindChildComponent<SpriteRenderer>((child) =>
                {
                    child.sprite = radishBodyGreen;
                });
                break;
            case RadishState.ChangeEnd:
                radish.sprite = radishBodyTop;
                radish.flipY = false;

                //子SpriteRendererを全て取得して変更する
                radish.transform.FindChildComponent<SpriteRenderer>((child) =>
                {
                    child.sprite = radishBodyTop;
                    child.flipY = false;
                });

                state = RadishState.End;
                // This piece becomes the goal line that GoalLinePositionY and RadishTopPosition
                // read and that ScrollObjects watches to stop the pieces.
                goalLine = radish.transform;

                //後始末
                foreach (Transform child in radish.transform)
                {
                    if (child.name.Contains("Sprites"))
                    {
                        Destroy(child.gameObject);
                    }
                }
                break;
            case RadishState.End:
                radish.sprite = radishBodyTop;
                // Pieces lifted after the top piece show the top sprite flipped vertically.
                radish.flipY = true;

                //子SpriteRendererを全て取得して変更する
                radish.transform.FindChildComponent<SpriteRenderer>((child) =>
                {
                    child.sprite = radishBodyTop;
                    child.flipY = true;
                });
                break;
            default:
                // White pieces alternate vertical flip by block count: flipY is false after 3
                // blocks and true after 4.
                var isFlipY = (scrollRadishCount % 2) == 0;
                radish.flipY = isFlipY;

                //子SpriteRendererを全て取得して変更する
                radish.transform.FindChildComponent<SpriteRenderer>((SpriteRenderer child) =>
                {
                    child.flipY = isFlipY;
                });
                break;
        }
    }

    /// <summary>
    /// By default a sparrow moves left at 5 units per second with no height offset; Scroll uses
    /// these defaults, and SparrowSpawner passes its own.
    /// </summary>
    public void InstantiateSparrow(float speed=-5, float positionY = 0)
    {
        Sparrow sparrow = Instantiate(sparrowPrefab);
        // GameObjectのロード、Instantiateで生成したゲームオブジェクトはScene管理の対象外なので、
        UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(sparrow.gameObject, gameObject.scene);
        sparrow.speed = speed;
        Transform t = sparrow.transform;
        t.gameObject.SetActive(true);
        t.SetParentKeepState(sparrowView);
        t.AddPositionY(positionY);
    }

    /// <summary>
    /// ゴリラを落下させるアニメーション
    /// </summary>
    /// <param name="girlPosition">女の子の位置</param>
    public void FallGorilla(Vector3 girlPosition)
    {
        if (!myStageData.enabledGorilla)
        {
            return;
        }

        // Drops the gorilla 5 units over about 2 seconds.
        StartCoroutine(FallGorilla(-5, 2));
    }

    public void BeginGorilla()
    {
        if (!myStageData.enabledGorilla)
        {
            return;
        }

        gorilla.ClimbAnim(true);
    }

    public void StopGorilla()
    {
        if (!myStageData.enabledGorilla)
        {
            return;
        }

        gorilla.ClimbAnim(false);
    }

    /// <summary>
    /// Stops the climb animation, then lowers the gorilla along a square-root curve, fast at first
    /// and slowing down.
    /// </summary>
    private IEnumerator FallGorilla(float distance, float duration)
    {
        StopGorilla();

        float t = 0;
        var positionY = gorilla.transform.position.y;
        while (t < 1)
        {
            // Dividing by duration stretches the 0-to-1 progress over that many seconds.
            t += Time.smoothDeltaTime / duration;
            // At a quarter of the duration, t 0.25 gives a square root of 0.5, so the gorilla has
            // already fallen 2.5 of 5.
            gorilla.transform.SetPositionY(positionY + Mathf.Sqrt(t) * distance);
            yield return null;
        }
    }

    public void DestroyObstacles(Vector3 destroyPosition, float destroyDistance)
    {
        // destroyDistance is squared because it is compared with MagnitudeNotSqrt of the offset; 3
        // becomes 9.
        destroyDistance *= destroyDistance;

        foreach (var radish in radishSpriteRenderers)
        {
            // Walks each piece's blocks and the objects inside them, testing only those where
            // FindComponent finds a FibrousRootParent.
            foreach (Transform block in radish.transform)
            {
                foreach (Transform obstacle in block)
                {
                    obstacle.FindComponent<FibrousRootParent>((FibrousRootParent frp) =>
                    {
                        if ((obstacle.position - destroyPosition).ToVector2().MagnitudeNotSqrt() < destroyDistance)
                        {
                            Destroy(obstacle.gameObject);
                        }
                    });
                }
            }
        }
    }
}
