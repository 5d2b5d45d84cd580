using UnityEngine;

public class ThatLineManager : MonoBehaviour {

    /* Line Move ------------------------------------------------------------ */
    private Vector3 currentPosition = Vector3.zero;
    /// <summary>
    /// Initial speed in world units per second. StartGame copies it into LineSpeed, so a change to
    /// this static only takes effect at the next StartGame.
    /// </summary>
    public static int StartLineSpeed = 16;
    private int LineSpeed = StartLineSpeed;
    /// <summary>
    /// Heading in degrees, rotated about -Z from +X. UpdateInput sets -60 (up-right) while input is
    /// held and 60 (down-right) after release; StayInBound sets 0 so the line slides along a wall.
    /// </summary>
    private int travelAngle;

    /* Line Display --------------------------------------------------------- */
    public GameObject thatLineGO;
    public GameObject thatLineHeadGO;

    /// <summary>
    /// Ring buffer of the trail. Each frame after the first writes 12 vertices (four triangles), so
    /// the 1200 slots hold the last 100 frames. Unused slots stay at the start position and form
    /// zero-area triangles.
    /// </summary>
    private Vector3[] lineVerts = new Vector3[1200];
    /// <summary>
    /// Copy of the 12 most recently written vertices, drawn as the separate head mesh.
    /// </summary>
    private Vector3[] lineHeadVerts = new Vector3[12];
    /// <summary>
    /// Identity index list, so every three consecutive entries of lineVerts form one triangle.
    /// </summary>
    private int[] indices = new int[1200];
    private int[] headIndices = new int[12];
    /// <summary>
    /// Next write slot in lineVerts. It advances by 12 per frame, and since 1200 is a multiple of
    /// 12 it wraps back to exactly 0.
    /// </summary>
    private int currentLineIndex;
    private int currentLineHeadIndex;

    /* Mesh Display --------------------------------------------------------- */
    private MeshFilter lineMeshFilter;
    private Mesh lineMesh;
    private MeshFilter lineHeadMeshFilter;
    private Mesh lineHeadMesh;

    /* Reference ------------------------------------------------------------ */
    private ThatMainGame thatMainGame;

    /* Color ---------------------------------------------------------------- */
    public Color lineColorTarget;
    public Color lineColor;
    private bool isDash;

    /* Dash ----------------------------------------------------------------- */
    private Vector3 node0 = Vector3.zero;
    /// <summary>
    /// node0, node1 and node2 hold the previous frame's centre, left and right vertices, so each
    /// new cross-section can be joined to the last one.
    /// </summary>
    private Vector3 node1 = Vector3.zero; 
    private Vector3 node2 = Vector3.zero; 
    private Vector3 futureVector = Vector3.zero;
    Vector3 turnLeftCenter = Vector3.zero;
    Vector3 turnRightCenter = Vector3.zero;
    /// <summary>
    /// Counts UpdateLineMesh calls since MyStart or StartGame. While it is zero, UpdateLineVertexs
    /// writes no triangles and only seeds the nodes.
    /// </summary>
    private int loopCount;
    private bool lastTouchBottom;
    /// <summary>
    /// Rewritten on every vertex update: 0 when off the walls, 1 when held against the top, 2 when
    /// released at the bottom.
    /// </summary>
    public static int WallTouchState = 0;
    private bool ent;

    /* Touch Down ----------------------------------------------------------- */
    bool turnRight = false;
    bool turnLeft = false;
    bool inputHeld = false;
    /// <summary>
    /// Stays false until the first press, so before that the line keeps its flat heading instead of
    /// falling.
    /// </summary>
    bool fallable = false;
    int prevTravelAngle = 0;
    /// <summary>
    /// Set after a corner so that following frames keep that side's vertex pinned to the corner
    /// vertex until the normally computed one moves ahead of it.
    /// </summary>
    bool copyLeft = false;
    bool copyRight = false;

    /* ---------------------------------------------------------------------- */
    bool datInputHeld = false;

    /* ------------------------------------------------------------------------
     * MyStart
     * ------------------------------------------------------------------------ */
    public void MyStart() {
        // Needs ThatMainGame on the same GameObject; UpdateInput reads its startDisableInput flag.
        // MyStart must run before any update method, because the meshes are created here.
        thatMainGame = GetComponent<ThatMainGame>();

        for (int i = 0; i < indices.Length; i++) {
            indices[i] = i;
        }
        for (int i = 0; i < lineVerts.Length; i++) {
            lineVerts[i] = Vector3.zero;
        }

        for (int i = 0; i < headIndices.Length; i++) {
            headIndices[i] = i;
        }
        for (int i = 0; i < lineHeadVerts.Length; i++) {
            lineHeadVerts[i] = Vector3.zero;
        }

        lineMesh = new Mesh();
        lineMeshFilter = thatLineGO.GetComponent<MeshFilter>();
        lineMeshFilter.mesh = lineMesh;

        lineHeadMesh = new Mesh();
        lineHeadMeshFilter = thatLineHeadGO.GetComponent<MeshFilter>();
        lineHeadMeshFilter.mesh = lineHeadMesh;
    }

    /* ------------------------------------------------------------------------
     * StartGame
     * ------------------------------------------------------------------------ */
    public void StartGame(Vector3 startPosition) {
        LineSpeed = StartLineSpeed;
        datInputHeld = false;
        futureVector = Vector3.zero;

        currentPosition = startPosition;
        // Collapses every vertex onto the start point, so the old trail becomes degenerate
        // triangles that the ring buffer then overwrites.
        for (int i = 0; i < lineVerts.Length; i++) {
            lineVerts[i] = startPosition;
        }
        for (int i = 0; i < lineHeadVerts.Length; i++) {
            lineHeadVerts[i] = startPosition;
        }

        node0 = currentPosition;
        node1 = currentPosition;
        node2 = currentPosition;

        turnLeftCenter = currentPosition;
        turnRightCenter = currentPosition;

        fallable = false;
        turnRight = false;
        turnLeft = false;
        inputHeld = false;

        // With loopCount back at 0, the first frame after a restart only seeds the nodes and draws
        // nothing.
        loopCount = 0;
        travelAngle = 0;
        prevTravelAngle = 0;
    }

    /* ------------------------------------------------------------------------
     * MenuUpdate
     * ------------------------------------------------------------------------ */
    public void MenuUpdate() {
        // UpdateInput is not called here, so in menus the line keeps its current heading.
        UpdateLineVertexs();
        UpdateLineMesh();

        thatLineGO.GetComponent<MeshRenderer>().material.SetColor("_ThatColor", lineColor);
        thatLineHeadGO.GetComponent<MeshRenderer>().material.SetColor("_ThatColor", lineColor);
    }

    /* ------------------------------------------------------------------------
     * GameUpdate
     * ------------------------------------------------------------------------ */
    public void GameUpdate() {
        // Input runs first because StayInBound and the corner code read the heading and turn flags
        // it sets. The mesh rebuild comes after the vertices and increments loopCount.
        UpdateInput();
        UpdateLineVertexs();
        UpdateLineMesh();

        thatLineGO.GetComponent<MeshRenderer>().material.SetColor("_ThatColor", lineColor);
        thatLineHeadGO.GetComponent<MeshRenderer>().material.SetColor("_ThatColor", lineColor);
    }

    /* ------------------------------------------------------------------------
     * DeadUpdate
     * ------------------------------------------------------------------------ */
    public void DeadUpdate() {
        // The line is frozen here; only its colour is still pushed to both materials.
        thatLineGO.GetComponent<MeshRenderer>().material.SetColor("_ThatColor", lineColor);
        thatLineHeadGO.GetComponent<MeshRenderer>().material.SetColor("_ThatColor", lineColor);
    }

    /* ------------------------------------------------------------------------
     * GetCurrentPosition
     * ------------------------------------------------------------------------ */
    public Vector3 GetCurrentPosition() {
        return currentPosition;
    }

    /* ------------------------------------------------------------------------
     * GetFuturePosition
     * ------------------------------------------------------------------------ */
    public Vector3 GetFuturePosition(float percentage) {
        // futureVector is the unit heading from the last vertex update, so percentage acts as a
        // distance in world units along the current direction. It is zero right after StartGame.
        return currentPosition + (futureVector * percentage);
    }

    /* ------------------------------------------------------------------------
     * StayInBound
     * ------------------------------------------------------------------------ */
    bool StayInBound(float maxY) {
        // Cleared first so the state reflects only this frame.
        ThatLineManager.WallTouchState = 0;

        bool wallCollision = false;
        // The top wall applies only while input is held and the bottom wall only while it is
        // released, so leaving a wall needs the opposite input.
        if (currentPosition.y >= maxY && inputHeld) {
            turnRight = false;
            turnLeft = false;

            // Both angles are non-zero only on the first frame at the wall after a diagonal run,
            // so a corner is requested just then. On later frames UpdateInput has copied the
            // clamped 0 into prevTravelAngle, so no further corner is made.
            if (travelAngle != 0 && prevTravelAngle != 0) {
                turnRight = true;
            }

            // Keeping the diagonal heading lets the corner code measure the turn from it to the
            // flat heading.
            prevTravelAngle = travelAngle;
            travelAngle = 0;

            wallCollision = true;
            lastTouchBottom = false;
            ThatLineManager.WallTouchState = 1;
        }

        if (currentPosition.y <= -maxY && !inputHeld) {
            turnRight = false;
            turnLeft = false;

            if (travelAngle != 0 && prevTravelAngle != 0) {
                turnLeft = true;
            }

            prevTravelAngle = travelAngle;
            travelAngle = 0;

            wallCollision = true;
            lastTouchBottom = true;
            ThatLineManager.WallTouchState = 2;
        }

        return wallCollision;
    }

    /* ------------------------------------------------------------------------
     * UpdateLineVertexs
     * ------------------------------------------------------------------------ */
    void UpdateLineVertexs() {
        isDash = ThatDataManager.IsDashLine;

        float dr = Mathf.Deg2Rad;
        // turnRadius is the ribbon's half-width and turnAngle sets how steeply the side vertices
        // trail behind the head. The dashed style uses its own values and later triples the
        // offsets.
        float turnRadius = 0.15f;
        float turnAngle = 20.0f;

        if (isDash) {
            turnRadius = 0.04f;
            turnAngle = 15;
        }

        // Side vertices sit this far away at turnAngle off the backward direction, so their
        // distance from the centreline is diagonal * sin(turnAngle) = turnRadius. For the solid
        // line this is 0.15 / sin 20° ≈ 0.439.
        float diagonal = turnRadius / Mathf.Sin(turnAngle * dr);

        /* line vertexs (x, y) --------------------------------------------------
         * 
         *   a - a - a
         *   | / | / |
         *   b - b - b <- we start from here
         *   | / | / |
         *   a - a - a
         * 
         */

        /* prepare new position -------------------------------------------- */
        Vector3 prevPosition = currentPosition;

        Vector3 currentMoveDir = Vector3.right;

        float maxY = 3.75f;
        if (isDash) {
            maxY = 3.8f;
        }

        bool wallCollision = StayInBound(maxY);

        float moveSpeed = LineSpeed;
        if (travelAngle == 0) {
            // Flat travel is slowed: 16 * (√3/4) * 1.2 ≈ 8.31 units per second, against 16 on a
            // diagonal.
            moveSpeed *= Mathf.Sqrt(3.0f)/4;
            moveSpeed *= 1.2f;
        }

        // Rotating +X about -Z by -60 gives (0.5, 0.866), which is up-right; by 60 it gives (0.5,
        // -0.866), which is down-right.
        currentMoveDir = (Quaternion.AngleAxis(travelAngle, -Vector3.forward) * currentMoveDir);
        currentPosition += (currentMoveDir) * moveSpeed * Time.deltaTime;

        // An overshoot is pulled back along this frame's step to the wall crossing. For example,
        // with prev y 3.7, new y 3.9 and maxY 3.75, overTimes = 0.05 / 0.2 = 0.25, so the point
        // ends a quarter of the way along the step at y 3.75.
        if (currentPosition.y > maxY) {
            float moveY = currentPosition.y - prevPosition.y;
            float overY = maxY - prevPosition.y;

            float overTimes = overY / moveY;

            Vector3 wallOver = prevPosition + (currentPosition - prevPosition) * overTimes;
            Vector3 fixPos = wallOver - currentPosition;

            currentPosition += fixPos;
        }

        if (currentPosition.y < -maxY) {
            float moveY = currentPosition.y - prevPosition.y;
            float overY = -maxY - prevPosition.y;

            float overTimes = overY / moveY;

            Vector3 wallOver = prevPosition + (currentPosition - prevPosition) * overTimes;
            Vector3 fixPos = wallOver - currentPosition;

            currentPosition += fixPos;
        }

        futureVector = currentMoveDir.normalized;

        /* calculate next vertex ------------------------------------------- */
        Vector3 prevMoveDirReversed = -(Quaternion.AngleAxis(prevTravelAngle, -Vector3.forward) * Vector3.right);
        Vector3 currentMoveDirNormalized = (Quaternion.AngleAxis(travelAngle, -Vector3.forward) * Vector3.right);
        
        float angleBetween = Vector3.Angle(prevMoveDirReversed, currentMoveDirNormalized);
        
        // Vector3.Angle returns 0 to 180, so angleLeft equals angleBetween and angleRight is 360
        // minus it; in the example they are 60 and 300.
        float angleLeft = (angleBetween < 180) ? angleBetween : 360 - angleBetween;
        float angleRight = (angleBetween >= 180) ? angleBetween : 360 - angleBetween;

        Vector3 leftLineCenter = currentPosition;
        // leftLine lies behind the head on the left of the heading; rightLine is its mirror on the
        // right.
        Vector3 leftLine = currentPosition + (Quaternion.AngleAxis(-180 + turnAngle, -Vector3.forward) * currentMoveDir) * diagonal;
        Vector3 rightLine = currentPosition + (Quaternion.AngleAxis(180 - turnAngle, -Vector3.forward) * currentMoveDir) * diagonal;

        bool controlCornerState = false;
        if (!isDash) {

            // Corner frame: both side vertices move onto the bisectors of the turn at
            // prevPosition, the apex. Each sits turnRadius divided by the sine of its half-angle
            // away, so it stays turnRadius from both legs.
            if (turnLeft) {
                float turnLeftHalfAngle = angleLeft * 0.5f;
                float turnRightHalfAngle = angleRight * 0.5f;

                Vector3 turnLeftNormalized = Quaternion.AngleAxis(-turnLeftHalfAngle, -Vector3.forward) * currentMoveDir;
                Vector3 turnLeftDir = turnLeftNormalized.normalized;

                Vector3 turnRightNormalized = Quaternion.AngleAxis(turnRightHalfAngle, -Vector3.forward) * currentMoveDir;
                Vector3 turnRightDir = turnRightNormalized.normalized;

                turnLeftCenter = prevPosition + (turnLeftDir) * turnRadius / Mathf.Sin(turnLeftHalfAngle * dr);

                turnRightCenter = prevPosition + (turnRightDir) * turnRadius / Mathf.Cos((turnRightHalfAngle - 90) * dr);

                turnLeft = false;

                leftLine = turnLeftCenter;
                rightLine = turnRightCenter;

                copyLeft = true;
                copyRight = true;

                controlCornerState = true;
            }

            // Release example (-60 to 60): the half-angles are 150 and 30. turnLeftCenter lies
            // straight up from the apex at 0.15 / cos 60° = 0.3, and turnRightCenter straight down
            // at 0.15 / sin 30° = 0.3; each is 0.3 * sin 30° = 0.15 from both legs.
            if (turnRight) {
                float turnRightHalfAngle = angleRight * 0.5f;
                float turnLeftHalfAngle = angleLeft * 0.5f;

                Vector3 turnRightNormalized = Quaternion.AngleAxis(-turnRightHalfAngle, -Vector3.forward) * currentMoveDir;
                Vector3 turnRightDir = turnRightNormalized.normalized;

                Vector3 turnLeftNormalized = Quaternion.AngleAxis(turnLeftHalfAngle, -Vector3.forward) * currentMoveDir;
                Vector3 turnLeftDir = turnLeftNormalized.normalized;

                turnLeftCenter = prevPosition + (turnRightDir) * turnRadius / Mathf.Cos((turnRightHalfAngle - 90) * dr);

                turnRightCenter = prevPosition + (turnLeftDir) * turnRadius / Mathf.Sin(turnLeftHalfAngle * dr);

                // Cleared here so each request builds only one corner.
                turnRight = false;

                leftLine = turnLeftCenter;
                rightLine = turnRightCenter;

                copyLeft = true;
                copyRight = true;

                controlCornerState = true;
            }
        
            // Skipped on the corner frame itself. Afterwards, a negative dot product means the
            // fresh left vertex still lies behind the corner vertex along the heading. In that
            // case node1, which still carries the corner vertex, is reused so the edge does not
            // fold back; once the fresh vertex is ahead, copying stops.
            if (copyLeft && !controlCornerState) {
                Vector3 posDir = leftLine - turnLeftCenter;
                posDir.Normalize();

                float dot = Vector3.Dot(posDir, currentMoveDir);

                if (dot < 0)
                    leftLine = node1;
                else copyLeft = false;
            }

            // Same check for the right side against turnRightCenter.
            if (copyRight && !controlCornerState) {
                Vector3 posDir = rightLine - turnRightCenter;
                posDir.Normalize();

                float dot = Vector3.Dot(posDir, currentMoveDir);

                if (dot < 0)
                    rightLine = node2;
                else copyRight = false;
            }
        }

        // In the dashed style, node1 and node2 become the new centre, so the four triangles reduce
        // to one wedge per side from the previous centre, each emitted in both windings. The side
        // offsets are tripled, e.g. 0.04 becomes 0.12 from the centreline.
        if (isDash) {
            node1 = leftLineCenter;
            node2 = leftLineCenter;
            leftLine += (leftLine - leftLineCenter) * 2;
            rightLine += (rightLine - leftLineCenter) * 2;
        }

        /* fill the vertex arrays ------------------------------------------ */
        if (loopCount > 0) {
            // Fan around node0, the previous centre, covering the quad strip between last frame's
            // cross-section and this one in the order of the diagram above.
            lineVerts[currentLineIndex++] = node0;
            lineVerts[currentLineIndex++] = node1;
            lineVerts[currentLineIndex++] = leftLine;

            lineVerts[currentLineIndex++] = node0;
            lineVerts[currentLineIndex++] = leftLine;
            lineVerts[currentLineIndex++] = leftLineCenter;

            lineVerts[currentLineIndex++] = node0;
            lineVerts[currentLineIndex++] = leftLineCenter;
            lineVerts[currentLineIndex++] = rightLine;

            lineVerts[currentLineIndex++] = node0;
            lineVerts[currentLineIndex++] = rightLine;
            lineVerts[currentLineIndex++] = node2;

            // Copies the 12 vertices just written. currentLineIndex is at least 12 here, so
            // currentLineIndex - i never goes negative.
            for (int i = lineHeadVerts.Length; i > 0; i--)
                lineHeadVerts[currentLineHeadIndex++] = lineVerts[currentLineIndex - i];

            // The wrap comes after the copy, because the copy indexes back from the unwrapped
            // position.
            if (currentLineIndex >= lineVerts.Length)
                currentLineIndex = 0;
            
            // Twelve writes per frame always bring this to 12, so it resets to 0 every drawn
            // frame.
            if (currentLineHeadIndex >= lineHeadVerts.Length)
                currentLineHeadIndex = 0;
        }

        // Stored as the previous cross-section for the next frame.
        node0 = leftLineCenter;
        node1 = leftLine;
        node2 = rightLine;

        ent = !ent;
    }
    
    /* ------------------------------------------------------------------------
     * UpdateLineMesh
     * ------------------------------------------------------------------------ */
    void UpdateLineMesh() {
        lineMesh.Clear();
        // Vertices are assigned after Clear and before SetTriangles, so the identity indices are
        // checked against this frame's full 1200-vertex array.
        lineMesh.vertices = lineVerts;
        lineMesh.SetTriangles(indices, 0);
        lineMesh.Optimize();

        lineHeadMesh.Clear();
        lineHeadMesh.vertices = lineHeadVerts;
        lineHeadMesh.SetTriangles(headIndices, 0);
        lineHeadMesh.Optimize();

        loopCount += 1;
    }
    
    /* ------------------------------------------------------------------------
     * UpdateInput
     * ------------------------------------------------------------------------
     * Update Input */
    public void UpdateInput() {
        // Saves the heading before it is replaced, for the turn checks here and in StayInBound.
        prevTravelAngle = travelAngle;
        if (Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.A)) {
            // While ThatMainGame.startDisableInput is true, a press is treated as released.
            if(!thatMainGame.startDisableInput)
                datInputHeld = true;
            else
                datInputHeld = false;
        }
        else {
            datInputHeld = false;
        }

        if (datInputHeld) {
            inputHeld = true;
            fallable = true;

            travelAngle = -60;
            // A corner is requested only on the frame the heading changes, not on every frame it
            // stays at -60.
            if (travelAngle == prevTravelAngle) {
                turnLeft = false;
            } else {
                turnLeft = true;
            }
        } else if (fallable) {
            inputHeld = false;

            travelAngle = 60;
            if (travelAngle == prevTravelAngle) {
                turnRight = false;
            } else {
                turnRight = true;
            }
        }
    }
}
