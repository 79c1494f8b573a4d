/*
 * Clips the triangles of one mesh to a box given by this component's transform and writes the
 * surviving pieces, with two sets of texture coordinates, into another mesh. GenerateDecalMesh
 * turns the box's six faces into inward-facing planes in the base mesh's local space. It passes
 * every base triangle to CutCube, which clips it against those planes one after another through
 * CutPlane, gathers the pieces in shared lists and copies them into the target mesh. CutCube2 and
 * TriInCube take another route: triangle edges are tested against quads, and lines from cullCube
 * points are tested against the triangle, using the line–quad and line–triangle helpers. None of
 * the methods write to fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DraveZo
{
    /// <summary>
    /// The component's own transform is the box: its position is the centre, its right, up and
    /// forward axes orient the faces, and its localScale gives the full size along each axis.
    /// </summary>
    public class Decal_BHV : MonoBehaviour
    {
        /// <summary>
        /// Rebuilds targetMesh from scratch out of the parts of baseMesh that fall inside the box,
        /// with all positions in baseMesh's local space as described by baseTransform. baseMesh
        /// needs one UV per vertex, because uv is indexed with the same triangle indices as
        /// vertices. This transform's localScale x and y must be nonzero, because CutCube divides
        /// by them.
        /// </summary>
        public void GenerateDecalMesh(Mesh baseMesh, Transform baseTransform, Mesh targetMesh)
        {
            // Unity's Mesh getters hand back new arrays on each access, so they are read once here
            // rather than on every pass of the loop.
            int[] baseMeshTris = baseMesh.triangles;
            Vector3[] baseMeshVerts = baseMesh.vertices;
            Vector2[] baseMeshUVs = baseMesh.uv;

            // Output buffers filled by CutCube. Each kept piece adds exactly three entries to
            // every list, so entry k of one list belongs with entry k of the others.
            List<int> newtris = new List<int>();
            List<Vector3> newverts = new List<Vector3>();
            List<Vector3> newnormals = new List<Vector3>();
            List<Vector2> newuvsProject = new List<Vector2>();
            List<Vector2> newuvsCut = new List<Vector2>();

            // Carries the box into baseMesh's local space once, so raw mesh vertices can be
            // compared with the planes without transforming each vertex into world space.
            Matrix4x4 worldToBaseMeshMat = baseTransform.worldToLocalMatrix;

            // Each pair below is one box face: a normal from the cross product of the two box axes
            // spanning that face, and a point half of localScale out from transform.position along
            // the third axis. For an unmirrored transform, Cross(up, right) points along -forward,
            // so this front face's normal points back into the box. Every pair is ordered to point
            // inward, which matters because CutPlane keeps the side its normal points to.
            Vector3 Work_normalAlignedToProjectionAxis_0 = Vector3.Cross(worldToBaseMeshMat.MultiplyVector(transform.up), worldToBaseMeshMat.MultiplyVector(transform.right));
            // Example: position (0,0,0) with localScale.z = 2 puts this point 1 unit along
            // forward; the back point below lands 1 unit behind.
            Vector3 Work_originPlaneOriginJointPoint_0_0 = worldToBaseMeshMat.MultiplyPoint(transform.position + transform.forward * 0.5f * transform.localScale.z);
            // Same axes in the opposite order flip the normal to +forward, anchored at the back
            // face.
            Vector3 Work_normalAlignedToProjectionAxis_1 = Vector3.Cross(worldToBaseMeshMat.MultiplyVector(transform.right), worldToBaseMeshMat.MultiplyVector(transform.up));
            Vector3 Work_originPlaneOriginJointPoint_0_1 = worldToBaseMeshMat.MultiplyPoint(transform.position - transform.forward * 0.5f * transform.localScale.z);
            Vector3 Work_normalAlignedToProjectionAxis_2 = Vector3.Cross(worldToBaseMeshMat.MultiplyVector(transform.forward), worldToBaseMeshMat.MultiplyVector(transform.up));
            // Right and left faces are spanned by forward and up and sit half of localScale.x from
            // the centre; the top and bottom pairs below use right and forward with localScale.y.
            Vector3 Work_originPlaneOriginJointPoint_0_2 = worldToBaseMeshMat.MultiplyPoint(transform.position + transform.right * 0.5f * transform.localScale.x);
            Vector3 Work_normalAlignedToProjectionAxis_3 = Vector3.Cross(worldToBaseMeshMat.MultiplyVector(transform.up), worldToBaseMeshMat.MultiplyVector(transform.forward));
            Vector3 Work_originPlaneOriginJointPoint_0_3 = worldToBaseMeshMat.MultiplyPoint(transform.position - transform.right * 0.5f * transform.localScale.x);
            Vector3 Work_normalAlignedToProjectionAxis_4 = Vector3.Cross(worldToBaseMeshMat.MultiplyVector(transform.right), worldToBaseMeshMat.MultiplyVector(transform.forward));
            Vector3 Work_originPlaneOriginJointPoint_0_4 = worldToBaseMeshMat.MultiplyPoint(transform.position + transform.up * 0.5f * transform.localScale.y);
            Vector3 Work_normalAlignedToProjectionAxis_5 = Vector3.Cross(worldToBaseMeshMat.MultiplyVector(transform.forward), worldToBaseMeshMat.MultiplyVector(transform.right));
            Vector3 Work_originPlaneOriginJointPoint_0_5 = worldToBaseMeshMat.MultiplyPoint(transform.position - transform.up * 0.5f * transform.localScale.y);

            // Steps through the index buffer three entries at a time; each step is one triangle.
            for (int i = 0; i < baseMeshTris.Length; i += 3)
            {
                triangle curtri;
                curtri = new triangle();
                // Copies one triangle's corners and UVs out of the shared index buffer into a
                // triangle value, the unit that CutPlane splits and returns.
                curtri.vert0 = baseMeshVerts[baseMeshTris[i]];
                curtri.vert1 = baseMeshVerts[baseMeshTris[i + 1]];
                curtri.vert2 = baseMeshVerts[baseMeshTris[i + 2]];
                curtri.uv0 = baseMeshUVs[baseMeshTris[i]];
                curtri.uv1 = baseMeshUVs[baseMeshTris[i + 1]];
                curtri.uv2 = baseMeshUVs[baseMeshTris[i + 2]];

                // decalRight and decalUp are the box's world right and up axes sent through the
                // transpose of localToWorldMatrix. As a result, dot(localOffset, decalRight)
                // equals dot(worldOffset, transform.right), and translation cancels out for
                // offsets. CutCube can therefore measure a local-space vertex along the box's
                // world axes without converting it back.
                CutCube(curtri, newtris, newverts, newnormals, newuvsProject, newuvsCut,
                    baseTransform.localToWorldMatrix.transpose.MultiplyVector(transform.right),
                    baseTransform.localToWorldMatrix.transpose.MultiplyVector(transform.up),

                    Work_normalAlignedToProjectionAxis_0,
                    Work_originPlaneOriginJointPoint_0_0,
                    Work_normalAlignedToProjectionAxis_1,
                    Work_originPlaneOriginJointPoint_0_1,
                    Work_normalAlignedToProjectionAxis_2,
                    Work_originPlaneOriginJointPoint_0_2,
                    Work_normalAlignedToProjectionAxis_3,
                    Work_originPlaneOriginJointPoint_0_3,
                    Work_normalAlignedToProjectionAxis_4,
                    Work_originPlaneOriginJointPoint_0_4,
                    Work_normalAlignedToProjectionAxis_5,
                    Work_originPlaneOriginJointPoint_0_5
                    );
            }

            // Moves every vertex offset units along its flat face normal, so the pieces sit just
            // off the base surface instead of on it. Example: offset 0.01 and normal (0,1,0) move
            // (2,0,3) to (2,0.01,3). Vertices are not shared, so each copy moves along its own
            // face's normal.
            for (int i = 0; i < newverts.Count; i++)
            {
                newverts[i] = newverts[i] + newnormals[i] * offset;
            }

            // Clear runs first, and vertices are set before triangles, so the triangle list never
            // refers past the end of a newly assigned, possibly shorter, vertex array.
            targetMesh.Clear();
            targetMesh.vertices = newverts.ToArray();
            targetMesh.normals = newnormals.ToArray();
            // uv receives the box-projected coordinates; uv2 receives the base mesh's own
            // coordinates carried through the cuts.
            targetMesh.uv = newuvsProject.ToArray();
            targetMesh.uv2 = newuvsCut.ToArray();
            targetMesh.triangles = newtris.ToArray();
        }

        /// <summary>
        /// Clips one triangle against the six planes in the order front, back, right, left, up,
        /// down, passing each piece from one stage to the next. A CutPlane call returns null, one
        /// or two triangles, so one input can end as up to 64 pieces. A null at any stage drops
        /// that branch. Survivors are appended as three unshared vertices each, with a flat normal,
        /// carried UVs and box-projected UVs.
        /// </summary>
        private void CutCube(triangle tri,
            List<int> cutTris,
            List<Vector3> cutVerts,
            List<Vector3> cutNormals,
            List<Vector2> projectUVs,
            List<Vector2> cutUVs,
            Vector3 decalRight,
            Vector3 decalUp,

            Vector3 normalFront,
            Vector3 pointFront,
            Vector3 normalBack,
            Vector3 pointBack,
            Vector3 normalRight,
            Vector3 pointRight,
            Vector3 normalLeft,
            Vector3 pointLeft,
            Vector3 normalUp,
            Vector3 pointUp,
            Vector3 normalDown,
            Vector3 pointDown
            )
        {
            List<triangle> secondPass = new List<triangle>();
            // First stage; a null here means the whole triangle lies beyond the front plane and
            // nothing is written for it.
            triangle[] newTris = CutPlane(tri, normalFront, pointFront);
            if (newTris != null)
            {
                for (int i = 0; i < newTris.Length; i++)
                {
                    // Each piece left by a plane is cut by the next one, so the nesting depth
                    // follows the plane order.
                    triangle[] newTris_1 = CutPlane(newTris[i], normalBack, pointBack);
                    if (newTris_1 != null)
                    {
                        for (int j = 0; j < newTris_1.Length; j++)
                        {
                            triangle[] newTris_2 = CutPlane(newTris_1[j], normalRight, pointRight);
                            if (newTris_2 != null)
                            {
                                for (int k = 0; k < newTris_2.Length; k++)
                                {
                                    triangle[] newTris_3 = CutPlane(newTris_2[k], normalLeft, pointLeft);
                                    if (newTris_3 != null)
                                    {
                                        for (int l = 0; l < newTris_3.Length; l++)
                                        {
                                            triangle[] newTris_4 = CutPlane(newTris_3[l], normalUp, pointUp);
                                            if (newTris_4 != null)
                                            {
                                                for (int m = 0; m < newTris_4.Length; m++)
                                                {
                                                    // Last stage: whatever comes out of the bottom plane
                                                    // has passed all six planes and is written to the
                                                    // output lists.
                                                    triangle[] newTris_5 = CutPlane(newTris_4[m], normalDown, pointDown);
                                                    if (newTris_5 != null)
                                                    {
                                                        for (int n = 0; n < newTris_5.Length; n++)
                                                        {
                                                            // Flat normal of the piece. CutPlane keeps the input
                                                            // winding in every case, so this points to the same
                                                            // side as the base triangle's face. A piece
                                                            // collapsed to a line or point gives a zero cross
                                                            // product, and normalized then returns the zero
                                                            // vector.
                                                            Vector3 curnormal =
                                                                Vector3.Cross(newTris_5[n].vert1 - newTris_5[n].vert0, newTris_5[n].vert2 - newTris_5[n].vert0).normalized;

                                                            // Each index equals the list length just before its
                                                            // Add, so the values run N, N+1, N+2. They match the
                                                            // slots the three vertices below take in cutVerts,
                                                            // which holds only while both lists start at the
                                                            // same length and grow together.
                                                            cutTris.Add(cutTris.Count);
                                                            cutTris.Add(cutTris.Count);
                                                            cutTris.Add(cutTris.Count);

                                                            cutVerts.Add(newTris_5[n].vert0);
                                                            cutVerts.Add(newTris_5[n].vert1);
                                                            cutVerts.Add(newTris_5[n].vert2);

                                                            cutNormals.Add(curnormal);
                                                            cutNormals.Add(curnormal);
                                                            cutNormals.Add(curnormal);

                                                            // cutUVs carries the base mesh UVs as interpolated
                                                            // by CutPlane at every cut.
                                                            cutUVs.Add(newTris_5[n].uv0);
                                                            cutUVs.Add(newTris_5[n].uv1);
                                                            cutUVs.Add(newTris_5[n].uv2);

                                                            // Midpoint of the front and back face points. Both
                                                            // are transform.position moved the same distance in
                                                            // opposite directions through an affine matrix, so
                                                            // this is the box centre in base mesh local space.
                                                            Vector3 decalCenter = (pointFront + pointBack) * 0.5f;

                                                            // Projected UV: the offset from the centre along the
                                                            // box's right and up axes, divided by the box size
                                                            // and shifted by 0.5, so the box spans 0 to 1.
                                                            // Example: localScale.x = 4 and a vertex 1 unit
                                                            // right of centre give u = 0.5 + 1/4 = 0.75; on the
                                                            // right face, 2 units out, u is 1.
                                                            Vector2 uv0 = new Vector2(
                                                                0.5f + Vector3.Dot(newTris_5[n].vert0 - decalCenter, decalRight) / transform.localScale.x,
                                                                0.5f + Vector3.Dot(newTris_5[n].vert0 - decalCenter, decalUp) / transform.localScale.y
                                                                );

                                                            Vector2 uv1 = new Vector2(
                                                                0.5f + Vector3.Dot(newTris_5[n].vert1 - decalCenter, decalRight) / transform.localScale.x,
                                                                0.5f + Vector3.Dot(newTris_5[n].vert1 - decalCenter, decalUp) / transform.localScale.y
                                                                );

                                                            Vector2 uv2 = new Vector2(
                                                                0.5f + Vector3.Dot(newTris_5[n].vert2 - decalCenter, decalRight) / transform.localScale.x,
                                                                0.5f + Vector3.Dot(newTris_5[n].vert2 - decalCenter, decalUp) / transform.localScale.y
                                                                );

                                                            // projectUVs grows in step with cutVerts, so the
                                                            // i-th projected UV belongs to the i-th vertex.
                                                            projectUVs.Add(uv0);
                                                            projectUVs.Add(uv1);
                                                            projectUVs.Add(uv2);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        #region Intersection.
        #region Plane Plane.
        /// <summary>
        /// Mesh filters exposed in the Inspector through SerializeField.
        /// </summary>
        [SerializeField] private MeshFilter decalFilter;
        [SerializeField] private MeshFilter targetFilter;
        /// <summary>
        /// Distance GenerateDecalMesh moves each output vertex along its face normal, in base mesh
        /// local units. A value of 0 leaves pieces exactly on the base surface; a negative value
        /// moves them behind it.
        /// </summary>
        [SerializeField] private float offset = 0.01f;
        [SerializeField] float collapseThreshold = 0.01f;

        /// <summary>
        /// Builds the overlap of the triangle and cullCube as one polygon and fans it into the
        /// output lists. Candidate points come from two sets of tests. First, each triangle edge as
        /// a line is tested against six quads: three anchored at cullCube.origin and three at
        /// cullCube.iorigin. Second, twelve lines, each a cullCube point plus one axis vector, are
        /// tested against the triangle. Fewer than three hits writes nothing.
        /// </summary>
        private void CutCube2(triangle tri,
            CullingBox cullCube,
            List<int> outputTris,
            List<Vector3> outputVerts,
            List<Vector3> outputNormals,
            List<Vector2> outputUVProjected,
            List<Vector2> outputUVIntersected,

            List<Vector3> cutVerts,
            List<Vector3> cutNormals,
            List<Vector2> projectUVs,
            List<Vector2> cutUVs)
        {
            // Sub-workspace.
            List<triangle> wksp_processedTris_0 = new List<triangle>();
            List<PolygonVertex> polygon = new List<PolygonVertex>();

            // Get edge of triangle.
            Vector3 edge0 = tri.vert1 - tri.vert0;
            // edge0, edge1 and edge2 run around the triangle v0→v1→v2→v0 and serve as line
            // directions from vert0, vert1 and vert2.
            Vector3 edge1 = tri.vert2 - tri.vert1;
            Vector3 edge2 = tri.vert0 - tri.vert2;
            // edge3 is edge2 reversed, so edge0 and edge3 both start at vert0 and together span
            // the triangle's plane for the line–triangle tests.
            Vector3 edge3 = tri.vert2 - tri.vert0;

            // Cross(v1 - v0, v2 - v0), the same winding-based normal CutCube uses, is shared by
            // every polygon vertex written below.
            Vector3 normal = Vector3.Cross(edge0, edge3).normalized;

            // Misc.
            Vector3 work_point;
            // These two UVs are never reassigned here, so every polygon vertex is created with
            // zero UVs.
            Vector2 work_int_uv = Vector2.zero;
            Vector2 work_proj_uv = Vector2.zero;

            // Running sum of hit points; it is divided by the hit count once at least three exist,
            // giving the pivot for sorting.
            Vector3 polygonCenter = Vector3.zero;

            // Cast triangle edges against cube faces.
            if (LineQuadTryIntersect(cullCube.origin, cullCube.cubeX, cullCube.cubeY, tri.vert0, edge0, out work_point))
            {
                // Edge v0→v1 against the quads anchored at origin. Each hit adds one polygon
                // vertex and adds its position to polygonCenter; the same pattern repeats for
                // every test below.
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.origin, cullCube.cubeY, cullCube.cubeZ, tri.vert0, edge0, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.origin, cullCube.cubeZ, cullCube.cubeX, tri.vert0, edge0, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            ////
            if (LineQuadTryIntersect(cullCube.iorigin, cullCube.cubeY, cullCube.cubeX, tri.vert0, edge0, out work_point))
            {
                // Quads anchored at iorigin take their vector pairs in swapped order, which flips
                // the sign of the normal computed from them.
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.iorigin, cullCube.cubeZ, cullCube.cubeY, tri.vert0, edge0, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.iorigin, cullCube.cubeX, cullCube.cubeZ, tri.vert0, edge0, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            ////
            if (LineQuadTryIntersect(cullCube.origin, cullCube.cubeX, cullCube.cubeY, tri.vert1, edge1, out work_point))
            {
                // The same six quad tests for edge v1→v2.
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.origin, cullCube.cubeY, cullCube.cubeZ, tri.vert1, edge1, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.origin, cullCube.cubeZ, cullCube.cubeX, tri.vert1, edge1, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            ////
            if (LineQuadTryIntersect(cullCube.iorigin, cullCube.cubeY, cullCube.cubeX, tri.vert1, edge1, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.iorigin, cullCube.cubeZ, cullCube.cubeY, tri.vert1, edge1, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.iorigin, cullCube.cubeX, cullCube.cubeZ, tri.vert1, edge1, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            ////
            if (LineQuadTryIntersect(cullCube.origin, cullCube.cubeX, cullCube.cubeY, tri.vert2, edge2, out work_point))
            {
                // The same six quad tests for edge v2→v0.
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.origin, cullCube.cubeY, cullCube.cubeZ, tri.vert2, edge2, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.origin, cullCube.cubeZ, cullCube.cubeX, tri.vert2, edge2, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            ////
            if (LineQuadTryIntersect(cullCube.iorigin, cullCube.cubeY, cullCube.cubeX, tri.vert2, edge2, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.iorigin, cullCube.cubeZ, cullCube.cubeY, tri.vert2, edge2, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineQuadTryIntersect(cullCube.iorigin, cullCube.cubeX, cullCube.cubeZ, tri.vert2, edge2, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }



            // Casst, tri x quad.
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.origin, cullCube.cubeX, out work_point))
            {
                // Roles swap here: the triangle, given by vert0, edge0 and edge3, is the surface,
                // and a cullCube point plus one axis vector is the line.
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.origin, cullCube.cubeY, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.origin, cullCube.cubeZ, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            ////
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.iorigin, cullCube.cubeX, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.iorigin, cullCube.cubeY, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.iorigin, cullCube.cubeZ, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            ////
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.vertX, cullCube.cubeY, out work_point))
            {
                // Lines from vertX, vertY and vertZ each use only the two axis vectors other than
                // their own letter.
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.vertX, cullCube.cubeZ, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            ////
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.vertY, cullCube.cubeZ, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.vertY, cullCube.cubeX, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            ////
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.vertZ, cullCube.cubeX, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }
            if (LineTriTryIntersect(tri.vert0, edge0, edge3, cullCube.vertZ, cullCube.cubeY, out work_point))
            {
                polygon.Add(new PolygonVertex(0, work_point, work_int_uv, work_proj_uv));
                polygonCenter += work_point;
            }

            // A polygon needs at least three points; with fewer hits the output lists are left as
            // they were.
            if (polygon.Count >= 3)
            {
                // Sort polygon
                polygonCenter /= (float)polygon.Count;
                // polygonCenter has just been turned into the average of the hits. Each vertex's
                // key is the dot product of its unit direction from that centre with polygon[0]'s:
                // 1 for the same direction, 0 at a right angle, -1 opposite.
                Vector3 baseVec = (polygon[0].position - polygonCenter).normalized;
                for (int i = 1; i < polygon.Count; i++)
                {
                    PolygonVertex work_pnt = polygon[i];
                    work_pnt.SetAngle(Vector3.Dot(baseVec, (polygon[i].position - polygonCenter).normalized));
                }
                // Orders the vertices by ascending angle value before the fan is built.
                polygon.Sort(delegate (PolygonVertex a, PolygonVertex b) { return a.angle.CompareTo(b.angle); });
                // Get points.
                int hd = outputVerts.Count;
                // hd, read just above, is the slot the first polygon vertex takes in outputVerts,
                // so the fan indices are absolute positions in the shared list.
                for (int i = 0; i < polygon.Count; i++)
                {
                    outputVerts.Add(polygon[i].position);
                    outputNormals.Add(normal);
                    // uv0 of each vertex goes to the projected list and uv1 to the intersected
                    // list.
                    outputUVProjected.Add(polygon[i].uv0);
                    outputUVIntersected.Add(polygon[i].uv1);

                    // Fan from the first vertex: each vertex from i = 2 closes triangle (hd,
                    // hd+i-1, hd+i). Example: five vertices give (hd,hd+1,hd+2), (hd,hd+2,hd+3)
                    // and (hd,hd+3,hd+4), that is Count - 2 triangles.
                    if (i > 1)
                    {
                        outputTris.Add(hd);
                        outputTris.Add(hd + i - 1);
                        outputTris.Add(hd + i);
                    }
                }
            }
        }

        private static Comparison<PolygonVertex> angleComparison;



        /// <summary>
        /// Reports whether any of the tests CutCube2 uses finds a hit, without collecting points.
        /// The 18 tests of the three edges against six quads come first, then the 12 cullCube lines
        /// against the triangle. It returns true at the end of the first group containing a hit and
        /// false when none of the 30 tests hit.
        /// </summary>
        private bool TriInCube(triangle tri,
            CullingBox cullCube,
            List<int> outputTris,
            List<Vector3> outputVerts,
            List<Vector3> outputNormals,
            List<Vector2> outputUVProjected,
            List<Vector2> outputUVIntersected,

            List<Vector3> cutVerts,
            List<Vector3> cutNormals,
            List<Vector2> projectUVs,
            List<Vector2> cutUVs)
        {
            // Sub-workspace.
            List<triangle> wksp_processedTris_0 = new List<triangle>();
            List<PolygonVertex> polygon = new List<PolygonVertex>();

            // Get edge of triangle.
            Vector3 edge0 = tri.vert1 - tri.vert0;
            Vector3 edge1 = tri.vert2 - tri.vert1;
            Vector3 edge2 = tri.vert0 - tri.vert2;
            Vector3 edge3 = tri.vert2 - tri.vert0;

            Vector3 normal = Vector3.Cross(edge0, edge3).normalized;

            // Intersect uv.
            Vector2 int_uv = Vector2.zero;
            Vector2 proj_uv = Vector2.zero;

            Vector3 polygonCenter = Vector3.zero;

            // Result flag. Once it is true, || skips every later call in a chain, so no further
            // tests run even before the next return check.
            bool wksp_intersectQuadOrTri;

            wksp_intersectQuadOrTri = false;

            if (wksp_intersectQuadOrTri) return true;
            /// Casst, tri x quad.
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.origin, cullCube.cubeX, cullCube.cubeY, tri.vert0, edge0);
            // First group: edge v0→v1 against the six quads, the same calls CutCube2 makes but
            // without the hit point.
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.origin, cullCube.cubeY, cullCube.cubeZ, tri.vert0, edge0);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.origin, cullCube.cubeZ, cullCube.cubeX, tri.vert0, edge0);
            ////
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.iorigin, cullCube.cubeY, cullCube.cubeX, tri.vert0, edge0);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.iorigin, cullCube.cubeZ, cullCube.cubeY, tri.vert0, edge0);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.iorigin, cullCube.cubeX, cullCube.cubeZ, tri.vert0, edge0);
            ////
            if (wksp_intersectQuadOrTri) return true;
            // Second group: edge v1→v2.
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.origin, cullCube.cubeX, cullCube.cubeY, tri.vert1, edge1);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.origin, cullCube.cubeY, cullCube.cubeZ, tri.vert1, edge1);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.origin, cullCube.cubeZ, cullCube.cubeX, tri.vert1, edge1);
            ////
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.iorigin, cullCube.cubeY, cullCube.cubeX, tri.vert1, edge1);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.iorigin, cullCube.cubeZ, cullCube.cubeY, tri.vert1, edge1);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.iorigin, cullCube.cubeX, cullCube.cubeZ, tri.vert1, edge1);
            ////
            if (wksp_intersectQuadOrTri) return true;
            // Third group: edge v2→v0.
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.origin, cullCube.cubeX, cullCube.cubeY, tri.vert2, edge2);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.origin, cullCube.cubeY, cullCube.cubeZ, tri.vert2, edge2);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.origin, cullCube.cubeZ, cullCube.cubeX, tri.vert2, edge2);
            ////
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.iorigin, cullCube.cubeY, cullCube.cubeX, tri.vert2, edge2);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.iorigin, cullCube.cubeZ, cullCube.cubeY, tri.vert2, edge2);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsQuad(cullCube.iorigin, cullCube.cubeX, cullCube.cubeZ, tri.vert2, edge2);
            ////
            if (wksp_intersectQuadOrTri) return true;

            /// Casst, tri x quad.
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.origin, cullCube.cubeX);
            // Lines from origin and iorigin along each axis vector, tested against the triangle's
            // plane.
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.origin, cullCube.cubeY);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.origin, cullCube.cubeZ);
            ////
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.iorigin, cullCube.cubeX);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.iorigin, cullCube.cubeY);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.iorigin, cullCube.cubeZ);
            ////
            if (wksp_intersectQuadOrTri) return true;
            // Lines from vertX, vertY and vertZ, each along the two other axis vectors.
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.vertX, cullCube.cubeY);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.vertX, cullCube.cubeZ);
            ////
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.vertY, cullCube.cubeZ);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.vertY, cullCube.cubeX);
            ////
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.vertZ, cullCube.cubeX);
            wksp_intersectQuadOrTri = wksp_intersectQuadOrTri ||
                LineIntersectsTri(tri.vert0, edge0, edge3, cullCube.vertZ, cullCube.cubeY);
            ////
            if (wksp_intersectQuadOrTri) return true;

            // Reached only when all 30 tests miss.
            return false;
        }
        #endregion

        #region Line Plane.
        /// <summary>
        /// Splits one triangle by a plane and returns the part on the side the normal points to.
        /// The result is null when nothing is left, one triangle when one or all three vertices are
        /// kept, and two when a quadrilateral remains. New vertices sit on the crossed edges by
        /// linear interpolation, and UVs use the same factors. Every returned triangle keeps the
        /// input's winding, so its face normal points the same way.
        /// </summary>
        public triangle[] CutPlane
            (triangle tri,
            Vector3 normal,
            Vector3 point)
        {
            // normal is a value copy, so the caller's vector is unchanged. A zero normal stays
            // zero, every distance becomes 0, no vertex is kept, and the triangle is dropped.
            normal.Normalize();

            // Positions of the plane and of each vertex along the normal. A vertex is kept only
            // when its value is strictly greater than the plane's, so a vertex exactly on the
            // plane counts as cut and a triangle lying in the plane is dropped.
            float distOriginPlane = Vector3.Dot(point, normal);
            float dist0Point = Vector3.Dot(tri.vert0, normal);
            float dist1Point = Vector3.Dot(tri.vert1, normal);
            float dist2Point = Vector3.Dot(tri.vert2, normal);

            // Flags 1, 2 and 4 mark vertices 0, 1 and 2 as kept; their sum, 0 to 7, picks the
            // case. Example: only vertices 0 and 2 above the plane give 1 + 4 = 5.
            int work_culling_0 = dist0Point > distOriginPlane ? 0x01 : 0;
            int work_culling_1 = dist1Point > distOriginPlane ? 0x02 : 0;
            int work_culling_2 = dist2Point > distOriginPlane ? 0x04 : 0;
            switch (work_culling_0 + work_culling_1 + work_culling_2)
            {
                case 0x00: // Original triangle is discarded entirely.
                    {
                        return null;
                    }
                case 0x01: // Only the first point is kept.
                    {
                        triangle[] workarea = new triangle[] { new triangle() };

                        // Factor along an edge from the kept vertex: (kept - plane) / (kept -
                        // cut). Kept is strictly above and cut is not, so the divisor is positive
                        // and the factor lies in (0, 1]. Example: distances 2 and 0 with the plane
                        // at 1 give 0.5, the midpoint; the factor is 1 when the cut vertex sits
                        // exactly on the plane.
                        float process_T_0 = (dist0Point - distOriginPlane) / (dist0Point - dist1Point);
                        float process_T_1 = (dist0Point - distOriginPlane) / (dist0Point - dist2Point);

                        // The kept vertex and the two crossing points follow the input's order v0,
                        // v1, v2, so winding is unchanged.
                        workarea[0].vert0 = tri.vert0;
                        workarea[0].vert1 = Vector3.Lerp(tri.vert0, tri.vert1, process_T_0);
                        workarea[0].vert2 = Vector3.Lerp(tri.vert0, tri.vert2, process_T_1);

                        workarea[0].uv0 = tri.uv0;
                        workarea[0].uv1 = Vector2.Lerp(tri.uv0, tri.uv1, process_T_0);
                        workarea[0].uv2 = Vector2.Lerp(tri.uv0, tri.uv2, process_T_1);

                        return workarea;
                    }
                case 0x02: // Only the second point is kept.
                    {
                        triangle[] workarea = new triangle[] { new triangle() };

                        // The same construction rotated to start at vertex 1: v1, point on v1–v2,
                        // point on v1–v0.
                        float process_T_1 = (dist1Point - distOriginPlane) / (dist1Point - dist2Point);
                        float process_T_0 = (dist1Point - distOriginPlane) / (dist1Point - dist0Point);

                        workarea[0].vert0 = tri.vert1;
                        workarea[0].vert1 = Vector3.Lerp(tri.vert1, tri.vert2, process_T_1);
                        workarea[0].vert2 = Vector3.Lerp(tri.vert1, tri.vert0, process_T_0);

                        workarea[0].uv0 = tri.uv1;
                        workarea[0].uv1 = Vector2.Lerp(tri.uv1, tri.uv2, process_T_1);
                        workarea[0].uv2 = Vector2.Lerp(tri.uv1, tri.uv0, process_T_0);

                        return workarea;
                    }
                case 0x03: // First and second points are kept.
                    {
                        triangle[] workarea = new triangle[] { new triangle(), new triangle() };

                        // Two kept vertices leave the quadrilateral v0, v1, crossing on v1–v2,
                        // crossing on v0–v2. It is split along the diagonal from v1 to the v0–v2
                        // crossing into two triangles that both keep the input winding.
                        float process_T_1 = (dist1Point - distOriginPlane) / (dist1Point - dist2Point);
                        float process_T_2 = (dist0Point - distOriginPlane) / (dist0Point - dist2Point);

                        workarea[0].vert0 = tri.vert1;
                        workarea[0].vert1 = Vector3.Lerp(tri.vert1, tri.vert2, process_T_1);
                        workarea[0].vert2 = Vector3.Lerp(tri.vert0, tri.vert2, process_T_2);

                        workarea[0].uv0 = tri.uv1;
                        workarea[0].uv1 = Vector2.Lerp(tri.uv1, tri.uv2, process_T_1);
                        workarea[0].uv2 = Vector2.Lerp(tri.uv0, tri.uv2, process_T_2);

                        workarea[1].vert0 = tri.vert1;
                        // The second triangle reuses the crossing already computed for the first,
                        // so both sides of the diagonal have identical positions and UVs.
                        workarea[1].vert1 = workarea[0].vert2;
                        workarea[1].vert2 = tri.vert0;

                        workarea[1].uv0 = tri.uv1;
                        workarea[1].uv1 = workarea[0].uv2;
                        workarea[1].uv2 = tri.uv0;

                        return workarea;
                    }
                case 0x04: // Only the third point is kept.
                    {
                        triangle[] workarea = new triangle[] { new triangle() };

                        // Rotated to start at vertex 2: v2, point on v2–v0, point on v2–v1.
                        float process_T_2 = (dist2Point - distOriginPlane) / (dist2Point - dist0Point);
                        float process_T_0 = (dist2Point - distOriginPlane) / (dist2Point - dist1Point);

                        workarea[0].vert0 = tri.vert2;
                        workarea[0].vert1 = Vector3.Lerp(tri.vert2, tri.vert0, process_T_2);
                        workarea[0].vert2 = Vector3.Lerp(tri.vert2, tri.vert1, process_T_0);

                        workarea[0].uv0 = tri.uv2;
                        workarea[0].uv1 = Vector2.Lerp(tri.uv2, tri.uv0, process_T_2);
                        workarea[0].uv2 = Vector2.Lerp(tri.uv2, tri.uv1, process_T_0);

                        return workarea;
                    }
                case 0x05: // First and third points are kept.
                    {
                        triangle[] workarea = new triangle[] { new triangle(), new triangle() };

                        // Quadrilateral v0, crossing on v0–v1, crossing on v2–v1, v2, split from
                        // v0. Each factor is measured from the kept end of its edge, so both lie
                        // in (0, 1].
                        float process_T_0 = (dist0Point - distOriginPlane) / (dist0Point - dist1Point);
                        float process_T_1 = (dist2Point - distOriginPlane) / (dist2Point - dist1Point);

                        workarea[0].vert0 = tri.vert0;
                        workarea[0].vert1 = Vector3.Lerp(tri.vert0, tri.vert1, process_T_0);
                        workarea[0].vert2 = Vector3.Lerp(tri.vert2, tri.vert1, process_T_1);

                        workarea[0].uv0 = tri.uv0;
                        workarea[0].uv1 = Vector2.Lerp(tri.uv0, tri.uv1, process_T_0);
                        workarea[0].uv2 = Vector2.Lerp(tri.uv2, tri.uv1, process_T_1);

                        workarea[1].vert0 = tri.vert0;
                        workarea[1].vert1 = workarea[0].vert2;
                        workarea[1].vert2 = tri.vert2;

                        workarea[1].uv0 = tri.uv0;
                        workarea[1].uv1 = workarea[0].uv2;
                        workarea[1].uv2 = tri.uv2;

                        return workarea;
                    }
                case 0x06: // Second and third points are kept.
                    {
                        triangle[] workarea = new triangle[] { new triangle(), new triangle() };

                        // Quadrilateral v1, v2, crossing on v2–v0, crossing on v1–v0, split from
                        // v2.
                        float process_T_2 = (dist2Point - distOriginPlane) / (dist2Point - dist0Point);
                        float process_T_1 = (dist1Point - distOriginPlane) / (dist1Point - dist0Point);

                        workarea[0].vert0 = tri.vert2;
                        workarea[0].vert1 = Vector3.Lerp(tri.vert2, tri.vert0, process_T_2);
                        workarea[0].vert2 = Vector3.Lerp(tri.vert1, tri.vert0, process_T_1);

                        workarea[0].uv0 = tri.uv2;
                        workarea[0].uv1 = Vector2.Lerp(tri.uv2, tri.uv0, process_T_2);
                        workarea[0].uv2 = Vector2.Lerp(tri.uv1, tri.uv0, process_T_1);

                        workarea[1].vert0 = tri.vert2;
                        workarea[1].vert1 = workarea[0].vert2;
                        workarea[1].vert2 = tri.vert1;

                        workarea[1].uv0 = tri.uv2;
                        workarea[1].uv1 = workarea[0].uv2;
                        workarea[1].uv2 = tri.uv1;

                        return workarea;
                    }
                case 0x07: // No points are cut away. 
                    {
                        // Fully kept: the input is returned as the only element, with no new
                        // vertices.
                        return new triangle[] { tri };
                    }
                // The flag sum cannot leave 0 to 7, so this branch is not reached.
                default:
                    {
                        /// Shall never be there.
                        return null;
                    }
            }
        }

        /// <summary>
        /// Tests the infinite line through point along direction against the quad spanned by vec1
        /// and vec2 from origin. The computed point is written to intersection whether or not the
        /// test passes. The line factor is not limited to 0–1, so a hit may lie beyond either end
        /// of an edge passed as direction.
        /// </summary>
        public bool LineQuadTryIntersect(Vector3 origin, Vector3 vec1, Vector3 vec2, Vector3 point, Vector3 direction, out Vector3 intersection)
        {
            // Vector3.normalized returns the zero vector when vec1 and vec2 are parallel.
            Vector3 normal = Vector3.Cross(vec1, vec2).normalized;

            float subt_temp_1 = Vector3.Dot(direction, normal);
            float subt_temp_2 = Vector3.Dot(point - origin, normal);

            // The line factor dot(point - origin, n) / dot(direction, n) scales direction, which
            // is then added to point. When direction is parallel to the quad's plane the divisor
            // is 0. Float division does not throw here; it yields an infinite or NaN factor, and
            // the range checks below then fail.
            float suggested_length = subt_temp_2 / subt_temp_1;
            intersection = point + direction * suggested_length;

            Vector3 work_diff = intersection - origin;

            // Position of the hit as raw dot products with the spanning vectors; both must lie in
            // [0, 1], inclusive. Example: origin 0, vec1 (1,0,0), vec2 (0,1,0) and hit
            // (0.5,0.25,0) give 0.5 and 0.25, which pass; (1.5,0.25,0) fails on the first. The
            // values are not divided by squared lengths, so the range is in those units.
            float verify_1 = Vector3.Dot(work_diff, vec1);
            float verify_2 = Vector3.Dot(work_diff, vec2);

            return (verify_1 >= 0 && verify_1 <= 1) && (verify_2 >= 0 && verify_2 <= 1);
        }

        /// <summary>
        /// Same line–plane construction as LineQuadTryIntersect, with origin, vec1 and vec2
        /// describing a triangle's corner and two sides; only the acceptance test differs.
        /// </summary>
        public bool LineTriTryIntersect(Vector3 origin, Vector3 vec1, Vector3 vec2, Vector3 point, Vector3 direction, out Vector3 intersection)
        {
            Vector3 normal = Vector3.Cross(vec1, vec2).normalized;

            float subt_temp_1 = Vector3.Dot(direction, normal);
            float subt_temp_2 = Vector3.Dot(point - origin, normal);

            float suggested_length = subt_temp_2 / subt_temp_1;
            intersection = point + direction * suggested_length;

            Vector3 work_diff = intersection - origin;

            float verify_1 = Vector3.Dot(work_diff, vec1);
            float verify_2 = Vector3.Dot(work_diff, vec2);

            // Accepted when the two dot products sum to strictly less than 0.5, which is the only
            // condition applied. Example: 0.2 and 0.2 give 0.4 and pass; 0.3 and 0.3 give 0.6 and
            // fail.
            return (verify_1 + verify_2 < 0.5f);
        }

        /// <summary>
        /// Same test as LineQuadTryIntersect, returning only the bool, for callers such as
        /// TriInCube that need no hit point.
        /// </summary>
        public bool LineIntersectsQuad(Vector3 origin, Vector3 vec1, Vector3 vec2, Vector3 point, Vector3 direction)
        {
            Vector3 normal = Vector3.Cross(vec1, vec2).normalized;

            float subt_temp_1 = Vector3.Dot(direction, normal);
            float subt_temp_2 = Vector3.Dot(point - origin, normal);

            float suggested_length = subt_temp_2 / subt_temp_1;
            Vector3 work_intersection = point + direction * suggested_length;

            Vector3 work_diff = work_intersection - origin;

            float verify_1 = Vector3.Dot(work_diff, vec1);
            float verify_2 = Vector3.Dot(work_diff, vec2);

            return (verify_1 >= 0 && verify_1 <= 1) && (verify_2 >= 0 && verify_2 <= 1);
        }

        /// <summary>
        /// Same test as LineTriTryIntersect, without the out parameter.
        /// </summary>
        public bool LineIntersectsTri(Vector3 origin, Vector3 vec1, Vector3 vec2, Vector3 point, Vector3 direction)
        {
            Vector3 normal = Vector3.Cross(vec1, vec2).normalized;

            float subt_temp_1 = Vector3.Dot(direction, normal);
            float subt_temp_2 = Vector3.Dot(point - origin, normal);

            float suggested_length = subt_temp_2 / subt_temp_1;
            Vector3 work_intersection = point + direction * suggested_length;

            Vector3 work_diff = work_intersection - origin;

            float verify_1 = Vector3.Dot(work_diff, vec1);
            float verify_2 = Vector3.Dot(work_diff, vec2);

            return (verify_1 + verify_2 < 0.5f);
        }
        #endregion
        #endregion
    }
}
