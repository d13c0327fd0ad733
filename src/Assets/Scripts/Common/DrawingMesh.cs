/*
 * Animates a Unity mesh built from a drawing: it keeps a base copy of the vertices, writes
 * distorted or death-animated versions back to the mesh, and tracks 2D bounds. SetMesh must run
 * first, because it captures the vertices and sets complete, and Update does nothing until then.
 * SetDeath picks a style from the damage source and calls Die, which stores timing, color and one
 * of the protected death methods as deathAction. Update then calls that action every frame until
 * the death counter runs out. Death methods overwrite originalVertices with the moved vertices, so
 * their effect builds up frame after frame, while preDeathVertices keeps the starting shape for
 * Jaggify and looping deaths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class DrawingMesh {
    protected Drawing _parentDrawing;
    public Mesh mesh;
    public Material material;
    /// <summary>
    /// Base positions that distortion reads from. TransposeMesh and every death method replace this
    /// array with the new mesh positions, so later effects start from there.
    /// </summary>
    public Vector3[] originalVertices;
    /// <summary>
    /// Reference taken by Die. Death methods assign fresh arrays to originalVertices instead of
    /// editing it in place, so it keeps the shape from before the death began.
    /// </summary>
    public Vector3[] preDeathVertices;
    protected Transform _parentTransform;
    protected LineMeshType _meshType;
    protected Color _originalColor;
    /// <summary>
    /// Scratch buffer sized in SetMesh to the vertex count, reused by Update, ForceDistort and
    /// SuckTowardsPoint.
    /// </summary>
    protected Vector3[] newVertices;
    public bool dead;
    public bool dying;
    public Action deathAction;
    /// <summary>
    /// Seconds to wait before the death counter runs; it is set to 2 only when a looping death
    /// restarts.
    /// </summary>
    private float _deathDelay;
    private float _deathMod;
    /// <summary>
    /// Kept between Die calls, so a later call without a point leaves the earlier one in place.
    /// </summary>
    private Vector3? _deathPoint;
    public Rect meshBounds2d;
    public Rect abstractBounds2d;
    protected float _deathCounter;
    protected float _deathTime;
    protected Color _deathColor;
    protected bool useDeathColor;
    /// <summary>
    /// Must hold at least one point before RecalculateBounds2d runs, since that method reads index
    /// 0.
    /// </summary>
    public List<Vector3> abstractPoints = new List<Vector3>();
    public Distortion distortion;
    public bool evil;
    /// <summary>
    /// Counts vertices between random jitters while evil. It carries over between frames, so the
    /// jittered vertices shift from frame to frame.
    /// </summary>
    public int evilCounter;
    /// <summary>
    /// When set, a finished death restores the pre-death shape and color and replays after a delay
    /// instead of marking the mesh dead.
    /// </summary>
    public bool loopDeath;
    /// <summary>
    /// Set by SetMesh; until then Update returns at once.
    /// </summary>
    public bool complete;

    public Color originalColor {
        get { return _originalColor; }
    }

    /// <summary>
    /// Uses unscaled time, so deaths still play when Time.timeScale is 0.
    /// </summary>
    public void Update() {
        if (!complete) {
            return;
        }

        if (dying) {
            // Order matters: the delay runs down first, then the counter drives the death action,
            // and only when both are spent does the death loop or end.
            if (_deathDelay > 0) {
                _deathDelay -= Time.unscaledDeltaTime;
            } else if (_deathCounter > 0) {
                _deathCounter -= Time.unscaledDeltaTime;
                if (useDeathColor) {
                    // t goes from 1 to 0 as the counter runs down, so the color starts at the
                    // original and ends at the death color. For example, with deathTime 1 and 0.25
                    // left, the color is three quarters of the way to the death color.
                    material.color = Color.Lerp(_deathColor, _originalColor, _deathCounter / _deathTime);
                }

                if (deathAction != null) {
                    deathAction();
                }
            } else if (loopDeath) {
                material.color = _originalColor;
                // Restores the shape saved by Die, since the death action has been replacing
                // originalVertices each frame.
                originalVertices = preDeathVertices;
                mesh.vertices = originalVertices;
                _deathCounter = _deathTime;
                _deathDelay = 2;
            } else {
                dying = false;
                dead = true;
            }
        }
		
        // Distortion is recomputed from originalVertices into newVertices, so repeated distortion
        // never compounds. While evil is set this runs every frame, not just when needDistort
        // asks.
        if (distortion) {
            if (distortion.needDistort || evil) {
                for (int i = 0; i < originalVertices.Length; i++) {
                    var vertex = originalVertices[i];
                    distortion.Distort(ref vertex);
                    if (evil) {
                        // evilCounter steps 1, 2, 3 and the next vertex jitters, so one vertex in
                        // four gets up to 0.15 added to x and y.
                        if (evilCounter > 2) {
                            evilCounter = 0;
                            vertex.x += Random.Range(-0.15f, 0.15f);
                            vertex.y += Random.Range(-0.15f, 0.15f);
                        }
                        else {
                            evilCounter++;
                        }
                    }

                    newVertices[i] = vertex;
                }
				
                mesh.vertices = newVertices;
                // Cleared only here; ForceDistort leaves it as is.
                distortion.needDistort = false;
            }
        }
    }

    /// <summary>
    /// Copies the mesh's vertices into both working arrays, so edits to the arrays reach the mesh
    /// only when written back. The transform is optional, but Spin and Implode read its position
    /// without a check and need it.
    /// </summary>
    public void SetMesh(Mesh newMesh, Transform transform = null) {
        _parentTransform = transform;
        _parentDrawing = _parentTransform ? _parentTransform.GetComponent<Drawing>() : null;
        mesh = newMesh;
        int count = mesh.vertices.Length;
        originalVertices = new Vector3[count];
        newVertices = new Vector3[count];
        for (int i = 0; i < count; i++) {
            originalVertices[i] = mesh.vertices[i];
            newVertices[i] = mesh.vertices[i];
        }

        mesh.RecalculateBounds();
		
        complete = true;
    }

    /// <summary>
    /// Takes the min and max x and y over abstractPoints, and the XY extent of the mesh bounds, so
    /// both rects ignore z.
    /// </summary>
    protected void RecalculateBounds2d() {
        float minX = abstractPoints[0].x;
        float maxX = abstractPoints[0].x;
        float minY = abstractPoints[0].y;
        float maxY = abstractPoints[0].y;
        for (int i = 0; i < abstractPoints.Count; i++) {
            var absPoint = abstractPoints[i];
            if (absPoint.x < minX) {
                minX = absPoint.x;
            }

            if (absPoint.x > maxX) {
                maxX = absPoint.x;
            }

            if (absPoint.y < minY) {
                minY = absPoint.y;
            }

            if (absPoint.y > maxY) {
                maxY = absPoint.y;
            }
        }

        abstractBounds2d = new Rect {xMin = minX, xMax = maxX, yMin = minY, yMax = maxY};
        meshBounds2d = Rect.MinMaxRect(mesh.bounds.min.x, mesh.bounds.min.y, mesh.bounds.max.x, mesh.bounds.max.y);
    }

    /// <summary>
    /// Moves every vertex and abstract point by amount, then refreshes the 3D and 2D bounds. The
    /// moved positions become the new base, so the shift is permanent.
    /// </summary>
    public void TransposeMesh(Vector3 amount) {
        if (originalVertices == null || !mesh) {
            return;
        }

        var newVerts = new Vector3[originalVertices.Length];
        for (int i = 0; i < originalVertices.Length; i++) {
            var vector = originalVertices[i];
            vector += amount;
            newVerts[i] = vector;
        }

        for (int i = 0; i < abstractPoints.Count; i++) {
            var absPoint = abstractPoints[i];
            absPoint += amount;
            abstractPoints[i] = absPoint;
        }

        mesh.vertices = newVerts;
        mesh.RecalculateBounds();
        RecalculateBounds2d();
        // Reading mesh.vertices gives a fresh array, so preDeathVertices and any other holder of
        // the old array are left unchanged.
        originalVertices = mesh.vertices;
    }

    /// <summary>
    /// Runs the same distortion pass as Update at once, without evil jitter and without checking or
    /// clearing needDistort.
    /// </summary>
    public void ForceDistort() {
        if (distortion && originalVertices != null && mesh) {
            for (int i = 0; i < originalVertices.Length; i++) {
                var vertex = originalVertices[i];
                distortion.Distort(ref vertex);
                newVertices[i] = vertex;
            }

            mesh.vertices = newVertices;
        }
    }

    /// <summary>
    /// Picks death style, color and length from the damage source, starts the death and returns its
    /// length.
    /// </summary>
    public float SetDeath(DamageSource damageSource) {
        switch (damageSource) {
            // The evil case keeps whatever _deathTime currently holds and adds no death animation,
            // only the color fade.
            case DamageSource.Evil:
                MakeEvil();
                Die(LineDeaths.None, EpicColors.Purple, _deathTime);
                break;
            case DamageSource.Ink:
                _deathTime = 1f;
                Die(LineDeaths.Melt, EpicColors.Purple, _deathTime);
                break;
            case DamageSource.Generic:
                _deathTime = 1f;
                Die(LineDeaths.Jaggy, EpicColors.DamageRed, _deathTime);
                break;
            case DamageSource.Drill:
                _deathTime = 1f;
                Die(LineDeaths.Spin, EpicColors.DamageRed, _deathTime);
                break;
            case DamageSource.GiantSnake:
                _deathTime = 1.5f;
                // A mod of 1.03 makes SuckTowardsPoint add up to 0.03 of random jitter per axis
                // each frame.
                Die(LineDeaths.SuckTowardsPoint, EpicColors.DarkRed, _deathTime, 1.03f);
                break;
            default:
                _deathTime = 1f;
                Die(LineDeaths.None, EpicColors.DamageRed, _deathTime);
                break;
        }
		
        return _deathTime;
    }

    /// <summary>
    /// Arms the death state read by Update. Color and point overwrite earlier values only when
    /// given, and a deathType not matched below leaves deathAction as it was.
    /// </summary>
    public void Die(LineDeaths deathType, Color? deathColor = null, float deathTime = 2f, float mod = 1, Vector3? deathPoint = null) {
        _deathMod = mod;
        if (deathColor.HasValue) {
            useDeathColor = true;
            _deathColor = deathColor.Value;
        }

        if (deathPoint.HasValue) {
            _deathPoint = deathPoint;
        }

        dying = true;
        // Counter and total start equal. Update counts the counter down to 0, and several death
        // methods divide by the total.
        _deathCounter = _deathTime = deathTime;
        preDeathVertices = originalVertices;
        switch (deathType) {
            case LineDeaths.Implode:
                deathAction = Implode;
                break;
            case LineDeaths.Jaggy:
                deathAction = Jaggify;
                break;
            case LineDeaths.Spin:
                deathAction = Spin;
                break;
            case LineDeaths.Melt:
                deathAction = Melt;
                break;
            case LineDeaths.SuckTowardsPoint:
                deathAction = SuckTowardsPoint;
                break;
            case LineDeaths.None:
                deathAction = null;
                break;
        }
    }

    /// <summary>
    /// Each frame moves every vertex toward a target by maxSuckSpeed / _deathTime * deltaTime and
    /// keeps the result as the new base, so vertices converge on the target and stop there.
    /// Example: speed 10, deathTime 1.5 and a 0.02 s frame give a step of about 0.133.
    /// </summary>
    protected void SuckTowardsPoint() {
        if (originalVertices == null || !mesh) {
            return;
        }

        Vector3 suckPoint = Vector3.zero;
        float maxSuckSpeed = 10f;
        if (_parentTransform) {
            // Target priority is the given death point converted to the transform's local space,
            // then the drawing center, then the transform's world position used unchanged. With no
            // transform the target is the local origin at speed 10.
            if (_deathPoint.HasValue) {
                suckPoint = _parentTransform.InverseTransformPoint(_deathPoint.Value);
            }
            else if (_parentDrawing) {
                suckPoint = _parentDrawing.center;
            }
            else {
                suckPoint = _parentTransform.position;
            }

            // Farther targets pull faster, with the speed held between 10 and 100.
            maxSuckSpeed = Mathf.Clamp(Vector3.Distance(suckPoint, _parentTransform.position), 10, 100);
        }

        for (int i = 0; i < originalVertices.Length; i++) {
            var vertex = originalVertices[i];
            vertex = Vector3.MoveTowards(vertex, suckPoint, maxSuckSpeed / _deathTime * Time.unscaledDeltaTime);
            // A _deathMod of 1 means no jitter; any other value adds up to mod - 1 on each axis of
            // the mesh type.
            if (_deathMod != 1) {
                float mod = (_deathMod - 1);
                switch (_meshType) {
                    case LineMeshType.XY:
                        vertex.x += Random.Range(-mod, mod);
                        vertex.y += Random.Range(-mod, mod);
                        break;
                    case LineMeshType.XZ:
                        vertex.x += Random.Range(-mod, mod);
                        vertex.z += Random.Range(-mod, mod);
                        break;
                    case LineMeshType.XYZ:
                        vertex.x += Random.Range(-mod, mod);
                        vertex.y += Random.Range(-mod, mod);
                        vertex.z += Random.Range(-mod, mod);
                        break;
                }
            }

            newVertices[i] = vertex;
        }

        mesh.vertices = newVertices;
        mesh.RecalculateBounds();
        originalVertices = mesh.vertices;
    }

    /// <summary>
    /// Rotates each vertex about the drawing center, or the transform position when there is no
    /// drawing, and pushes it outward. The rotation is applied per call and is not scaled by frame
    /// time; the position is read without a check, so SetMesh needs a transform.
    /// </summary>
    protected void Spin() {
        if (originalVertices == null || !mesh) {
            return;
        }

        Vector3 spinAroundPoint = _parentTransform.position;
        float distFromCenterNormalizer;
        if (_parentDrawing) {
            spinAroundPoint = _parentDrawing.center;
            distFromCenterNormalizer = _meshType == LineMeshType.XY
                                           ? _parentDrawing.height
                                           : _parentDrawing.depth;
        }
        else {
            distFromCenterNormalizer = _meshType == LineMeshType.XY
                                           ? mesh.bounds.size.y
                                           : mesh.bounds.size.z;
        }

        // Squared so it compares directly with the squared distance below.
        distFromCenterNormalizer *= distFromCenterNormalizer;
        var totalAngleChange = 5f / _deathTime;
        var newVectors = new Vector3[originalVertices.Length];
        for (int i = 0; i < originalVertices.Length; i++) {
            var vertex = originalVertices[i];
            // The angle falls off with squared distance over squared height (XY) or depth. With
            // deathTime 1, totalAngleChange is 5, so a vertex at the center turns 25 degrees per
            // call and one at a distance equal to the height does not turn; farther vertices get a
            // negative value and turn the other way.
            float angleChange = (1 - DrawingUtilities.DistanceSquared(vertex, spinAroundPoint) / distFromCenterNormalizer) * totalAngleChange;
            if (_meshType == LineMeshType.XY) {
                vertex = DrawingUtilities.RotateAround(vertex, spinAroundPoint,
                                                       Quaternion.Euler(new Vector3(0, 0, angleChange * 5f)));
            }
            else {
                vertex = DrawingUtilities.RotateAround(vertex, spinAroundPoint,
                                                       Quaternion.Euler(new Vector3(0, angleChange * 5f, 0)));
            }

            // Moves the vertex outward from the center by a hundredth of angleChange; a negative
            // angleChange pulls it inward.
            var direction = -(spinAroundPoint - vertex).normalized;
            vertex += direction * (angleChange * 0.01f);
            newVectors[i] = vertex;
        }

        mesh.vertices = newVectors;
        mesh.RecalculateBounds();
        originalVertices = mesh.vertices;
    }

    /// <summary>
    /// At even odds per vertex each call, moves the vertex up to 0.5 toward the drawing center or
    /// transform position. The result becomes the new base, so the shape shrinks over the death; a
    /// parent transform is required.
    /// </summary>
    protected void Implode() {
        if (originalVertices == null || !mesh) {
            return;
        }
		
        Vector3 implodePoint = _parentTransform.position;
        if (_parentDrawing) {
            implodePoint = _parentDrawing.center;
        }

        var newVectors = new Vector3[originalVertices.Length];
        for (int i = 0; i < originalVertices.Length; i++) {
            var vertex = originalVertices[i];
            if (Random.Range(0f, 1f) > 0.5f) {
                var amtToMove = Random.Range(0f, 0.5f);
                var direction = (implodePoint - vertex).normalized;
                vertex += direction * amtToMove;
            }

            newVectors[i] = vertex;
        }

        mesh.vertices = newVectors;
        mesh.RecalculateBounds();
        originalVertices = mesh.vertices;
    }

    /// <summary>
    /// Rebuilds from the pre-death shape each frame so offsets do not pile up. The range grows
    /// linearly from 0 to _deathMod as the counter runs out; for example, deathTime 1 with 0.25
    /// left gives 0.75.
    /// </summary>
    protected void Jaggify() {
        originalVertices = preDeathVertices;
        MakeJaggy((_deathTime - _deathCounter) / _deathTime * _deathMod);
    }

    /// <summary>
    /// Each call drops about half the vertices by up to downRange, on y for XY meshes and on z
    /// otherwise, clamped at the drawing's bottom. Without a drawing the step is 0.5 and nothing
    /// clamps. Example: height 3 and deathTime 1 give downRange 0.1.
    /// </summary>
    protected void Melt() {
        if (originalVertices == null || !mesh) {
            return;
        }

        float downRange;
        if (_parentDrawing) {
            downRange = _parentDrawing.height / _deathTime * 0.033333335f;
        }
        else {
            downRange = 0.5f;
        }

        var newVectors = new Vector3[originalVertices.Length];
        for (int i = 0; i < originalVertices.Length; i++) {
            var vertex = originalVertices[i];
            if (Random.Range(0f, 1f) > 0.5f) {
                switch (_meshType) {
                    case LineMeshType.XY:
                        vertex.y += Random.Range(-downRange, 0);
                        if (_parentDrawing && vertex.y < -_parentDrawing.height / 2f) {
                            vertex.y = -_parentDrawing.height / 2f;
                        }

                        break;
                    case LineMeshType.XZ:
                    case LineMeshType.XYZ:
                        vertex.z += Random.Range(-downRange, 0);
                        if (_parentDrawing && vertex.z < _parentDrawing.zMin) {
                            vertex.z = _parentDrawing.zMin;
                        }

                        break;
                }
            }

            newVectors[i] = vertex;
        }

        mesh.vertices = newVectors;
        mesh.RecalculateBounds();
        originalVertices = mesh.vertices;
    }

    /// <summary>
    /// Offsets each vertex by up to range on the axes of the mesh type and keeps the result as the
    /// new base.
    /// </summary>
    public void MakeJaggy(float range) {
        if (originalVertices == null || !mesh) {
            return;
        }

        var newVectors = new Vector3[originalVertices.Length];
        // Seeding with 0 gives the same sequence on every call, so each offset is the same
        // fraction of range each time and Jaggify's growing range scales one fixed pattern. This
        // also resets the shared UnityEngine.Random state.
        Random.seed = 0;
        for (int i = 0; i < originalVertices.Length; i++) {
            var vertex = originalVertices[i];
            switch (_meshType) {
                case LineMeshType.XY:
                    vertex.x += Random.Range(-range, range);
                    vertex.y += Random.Range(-range, range);
                    break;
                case LineMeshType.XZ:
                    vertex.x += Random.Range(-range, range);
                    vertex.z += Random.Range(-range, range);
                    break;
                case LineMeshType.XYZ:
                    vertex.x += Random.Range(-range, range);
                    vertex.y += Random.Range(-range, range);
                    vertex.z += Random.Range(-range, range);
                    break;
            }

            newVectors[i] = vertex;
        }

        mesh.vertices = newVectors;
        mesh.RecalculateBounds();
        originalVertices = mesh.vertices;
    }

    /// <summary>
    /// Tints the material halfway to purple and sets evil, which makes Update distort and jitter
    /// the vertices every frame when a distortion is present.
    /// </summary>
    public virtual void MakeEvil() {
        material.color = Color.Lerp(material.color, EpicColors.Purple, 0.5f);
        evil = true;
    }
}
