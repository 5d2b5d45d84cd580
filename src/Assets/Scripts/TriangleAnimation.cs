/*
 * Animates one triangle mesh from the camera's horizontal progress. InitInfo stores start, target
 * and exit poses and the camera span, then calls Update. Each Update turns the camera's TrueLeft
 * into a progress value, and from it an alpha that ramps up early and fades out late. The camera's
 * current pattern decides whether the triangle snaps to target, eases toward it, or blends between
 * it and the start or exit pose. Some triangles, picked at random in InitInfo, spin partway
 * through, and the alpha goes into every vertex color.
 */
using UnityEngine;

public class TriangleAnimation : MonoBehaviour
{
    Vector3 targetPostion;
    Vector3 startPositon;
    Vector3 exitPositon;
    Quaternion startRotation;
    Quaternion exitRotation;
    static Quaternion targetRotation = Quaternion.Euler(Vector3.zero);

    ThatCameraInfo thatCameraInfo;

    float StartTrueLeft;
    float TotalDistance;

    /// <summary>
    /// Fractions of the camera span: the fade-in ends at 0.34, the halves split at 0.5, and the
    /// fade-out starts at 0.7.
    /// </summary>
    static float EnterMarker = 0.34f;
    static float MidMarker = 0.5f;
    static float ExitMarker = 0.7f;

    /// <summary>
    /// Chance per InitInfo call of a mid-way spin, so 0.01 is about one triangle in a hundred.
    /// </summary>
    static public float midTurnRate = 0.01f;
    private Color materialColor = Color.white;

    bool isWall = false;

    bool isTurnInMid = true;

    Mesh mesh;

    float turnInMidDuration = 0;
    float turnInMidDurationMax = 0.3f;
    float turnPosition = 0f;

    public bool IsTop = false;

    public void SetColor(Color newColor){
        materialColor = newColor;
    }

    public Color GetColor(){
        return materialColor;
    }

    public bool IsWall(){
        return isWall;
    }
    
    public void MarkWall(bool isTop, bool _isWall){
        IsTop = isTop;
        isWall = _isWall;
    }

    public void InitInfo(ThatCameraInfo _thatCameraInfo, Vector3 _TargetPositon,
        Vector3 _StartPositon, Quaternion _StartRotation,
        Vector3 _ExitPositon, Quaternion _ExitRotation){
        thatCameraInfo = _thatCameraInfo;

        StartTrueLeft = thatCameraInfo.TrueLeft;
        // The span is captured once, so progress is measured against the bounds at init, not the
        // camera's later bounds.
        TotalDistance = thatCameraInfo.TrueRight - thatCameraInfo.TrueLeft;

        transform.rotation = _StartRotation;
        transform.position = _StartPositon;

        targetPostion = _TargetPositon;

        startPositon = _StartPositon;
        startRotation = _StartRotation;
        exitRotation = _ExitRotation;
        exitPositon = _ExitPositon;

        isTurnInMid = Random.Range(0f, 1f) < midTurnRate? true: false;
        turnInMidDuration = 0;
        if(isTurnInMid){
            turnPosition = Random.Range(0f, 1f);
            turnInMidDurationMax = Random.Range(0.25f, 0.35f);
        }

        // Applies pose and color at once, so the triangle matches the camera before its next
        // frame.
        Update();
    }

    /// <summary>
    /// Reused buffer of three vertex colors, written whole on each call.
    /// </summary>
    Color[] colors = new Color[3];

    void SetMeshColor(float currentAlpha){
        // The mesh is fetched once and cached; MeshFilter.mesh gives this object its own mesh
        // instance, so its colors don't change other triangles.
        if(mesh == null){
            var meshFilter = GetComponent<MeshFilter>();
            if(meshFilter != null){
                mesh = meshFilter.mesh;
            }
        }

        if(mesh != null){
            var realColor = materialColor;
            // Reverse mode dims non-wall triangles to 15 percent and normal mode dims walls; the
            // scaled alpha is overwritten just below.
            if(ThatDataManager.IsReverseColor){
                if(!isWall){
                    realColor *= 0.15f;
                }
            }else{
                if(isWall){
                    realColor *= 0.15f;
                }
            }

            realColor.a = currentAlpha;
            colors[0] = realColor;
            colors[1] = realColor;
            colors[2] = realColor;
            mesh.colors = colors;
        }
    }

    void ForcedTransform(){
        transform.position = targetPostion;
        transform.rotation = targetRotation;
    }

    void LerpTransform(){
        // Each frame covers 11.2 × deltaTime of the remaining gap, about 19 percent at 60 fps, so
        // the easing speed depends on frame rate.
        transform.position = Vector3.Lerp(transform.position, targetPostion, Time.deltaTime * 11.2f);
        transform.rotation = Quaternion.Slerp(transform.localRotation, targetRotation, Time.deltaTime * 11.2f);
    }

    float currentAlpha = 1;

    /// <summary>
    /// Blends by currentAlpha, so the triangle reaches target when the fade-in completes at 0.34.
    /// FanInFanOut passes hasElse false because FanOut handles the second half.
    /// </summary>
    void FanIn(float TotalAlpha, bool hasElse){
        if(TotalAlpha < MidMarker){
            transform.position = Vector3.Lerp(startPositon, targetPostion, currentAlpha);
            transform.rotation = Quaternion.Lerp(startRotation, targetRotation, currentAlpha);
        }else if(TotalAlpha >= MidMarker && hasElse){
            transform.position = targetPostion;
            transform.rotation = targetRotation;
        }
    }

    /// <summary>
    /// After 0.7, currentAlpha falls toward 0, so the triangle drifts from target toward the exit
    /// pose.
    /// </summary>
    void FanOut(float TotalAlpha, bool hasElse){
        if(TotalAlpha >= MidMarker){
            transform.position = Vector3.Lerp(exitPositon, targetPostion, currentAlpha);
            transform.rotation = Quaternion.Lerp(exitRotation, targetRotation, currentAlpha);
        }else if(TotalAlpha < MidMarker && hasElse){
            transform.position = targetPostion;
            transform.rotation = targetRotation;
        }
    }

    public void Update(){
        // Before InitInfo there is no camera, so the triangle is only drawn fully opaque.
        if(thatCameraInfo == null){
            SetMeshColor(1);
            return;
        }

        // Example: start TrueLeft 0, span 10, current TrueLeft 2 gives 0.2.
        float TotalAlpha = (thatCameraInfo.TrueLeft - StartTrueLeft)/TotalDistance;
        if(TotalAlpha < MidMarker){
            // Before 0.5 alpha is progress/0.34 (0.2 gives about 0.59); after, it holds 1 until
            // 0.7 and reaches 0 at 1.0 (0.85 gives 0.5).
            currentAlpha = TotalAlpha/EnterMarker;
            currentAlpha = Mathf.Clamp(currentAlpha, 0, 1);
        }else{
            currentAlpha = (TotalAlpha - ExitMarker)/(1 - ExitMarker);
            currentAlpha = Mathf.Clamp(currentAlpha, 0, 1);
            currentAlpha = 1 - currentAlpha;
        }

        if(thatCameraInfo.currentPattern == ThatCameraInfo.ThatPattern.NoChange){
            ForcedTransform();
        }else if(thatCameraInfo.currentPattern == ThatCameraInfo.ThatPattern.LerpToNormal){
            LerpTransform();
        }else if(thatCameraInfo.currentPattern == ThatCameraInfo.ThatPattern.FanIn){
            FanIn(TotalAlpha, true);
        }else if(thatCameraInfo.currentPattern == ThatCameraInfo.ThatPattern.FanInFanOut){
            FanIn(TotalAlpha, false);
            FanOut(TotalAlpha, false);
        }else if(thatCameraInfo.currentPattern == ThatCameraInfo.ThatPattern.FanOut){
            FanOut(TotalAlpha, true);
        }

        // Spin time grows after progress passes turnPosition, up to its maximum, and drops to zero
        // whenever this fails, including under LerpToNormal.
        if(isTurnInMid && TotalAlpha > turnPosition && thatCameraInfo.currentPattern != ThatCameraInfo.ThatPattern.LerpToNormal){
            turnInMidDuration = Mathf.Min(turnInMidDuration + Time.deltaTime, turnInMidDurationMax);
        }else{
            turnInMidDuration = 0;
        }

        if(turnInMidDuration > 0){
            // The listed patterns other than LerpToNormal reset the rotation earlier each frame,
            // so this is an offset from that pose, up to 180 degrees about the local up axis.
            transform.Rotate(Vector3.up, turnInMidDuration/turnInMidDurationMax * 180);
        }

        SetMeshColor(currentAlpha);
    }
}
