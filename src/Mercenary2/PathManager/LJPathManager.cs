/*
 * Keeps path nodes as child objects, creates new ones with five reference children, and draws the
 * path as scene gizmos. OnDrawGizmos collects the child LJPathNode components, sorts them by
 * NodeId through LJPathNode.CompareTo, and for each reference index 1 to 5 builds an array of
 * those children's positions that DrawPathHelper turns into a Catmull-Rom curve. CreateSpline runs
 * the same curve over one such array to return sampled SplinePoint data instead of drawing. Both
 * go through PathControlPointGenerator, which pads the array with one extrapolated point at each
 * end, and CatmullRom, which evaluates one segment.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Cymevel.Mercenary2.PathManager
{
    /// <summary>
    /// 负责记录关卡中的PathNode，可以编辑每个PathNode的属性和负责自动创建PathNode的函数，画出整条路径
    /// </summary>
    public class LJPathManager : MonoBehaviour
    {
        // Spline测试参数
        public bool ShowLine = true;
        /// <summary>
        /// Each colour is used for the curve through the reference child with the same number,
        /// ColorLine1 for Sphere1 and so on.
        /// </summary>
        public Color ColorLine1 = Color.white;
        public Color ColorLine2 = Color.white;
        public Color ColorLine3 = Color.white;
        public Color ColorLine4 = Color.white;
        public Color ColorLine5 = Color.white;

        // 在Scene/Game窗口中绘制出整个路径（包含所有PathNode和Spline），以及属于自己的那一部分路径
        void OnDrawGizmos()
        {
            // 绘制整条路径
            LJPathNode[] pathNodes = GetComponentsInChildren<LJPathNode>();
            // 根据PathNode的NodeId进行排序，从小到大
            Array.Sort(pathNodes);
            // A curve needs at least two points; with fewer nodes neither the curves nor the node
            // markers are drawn.
            if (pathNodes.Length < 2)
            {
                return;
            }

            // ShowLine == true
            if (ShowLine)
            {
                // Line位置数组1
                int sphereNum = 1;
                Vector3[] pathPoints = new Vector3[pathNodes.Length];
                for (int i = 0; i < pathNodes.Length; i++)
                {
                    // Reference children are found by name on each node, so every node needs
                    // children named Sphere1 to Sphere5 as CreateNode makes them.
                    pathPoints[i] = pathNodes[i].transform.FindChild("Sphere" + sphereNum).position;
                }

                // 画出Line1
                Gizmos.color = ColorLine1;
                // The curve follows the sorted NodeId order, not the child order in the hierarchy.
                DrawPathHelper(pathNodes, pathPoints, ColorLine1);

                // Line位置数组2
                sphereNum = 2;
                Vector3[] pathPoints2 = new Vector3[pathNodes.Length];
                for (int i = 0; i < pathNodes.Length; i++)
                {
                    pathPoints2[i] = pathNodes[i].transform.FindChild("Sphere" + sphereNum).position;
                }

                // 画出Line2
                Gizmos.color = ColorLine2;
                DrawPathHelper(pathNodes, pathPoints2, ColorLine2);

                // Line位置数组3
                sphereNum = 3;
                Vector3[] pathPoints3 = new Vector3[pathNodes.Length];
                for (int i = 0; i < pathNodes.Length; i++)
                {
                    pathPoints3[i] = pathNodes[i].transform.FindChild("Sphere" + sphereNum).position;
                }

                // 画出Line3
                Gizmos.color = ColorLine3;
                DrawPathHelper(pathNodes, pathPoints3, ColorLine3);

                // Line位置数组4
                sphereNum = 4;
                Vector3[] pathPoints4 = new Vector3[pathNodes.Length];
                for (int i = 0; i < pathNodes.Length; i++)
                {
                    pathPoints4[i] = pathNodes[i].transform.FindChild("Sphere" + sphereNum).position;
                }

                // 画出Line4
                Gizmos.color = ColorLine4;
                DrawPathHelper(pathNodes, pathPoints4, ColorLine4);

                // Line位置数组5
                sphereNum = 5;
                Vector3[] pathPoints5 = new Vector3[pathNodes.Length];
                for (int i = 0; i < pathNodes.Length; i++)
                {
                    pathPoints5[i] = pathNodes[i].transform.FindChild("Sphere" + sphereNum).position;
                }

                // 画出Line5
                Gizmos.color = ColorLine5;
                DrawPathHelper(pathNodes, pathPoints5, ColorLine5);
            }

            // 绘制Node，包括位置、类型和附属信息
            for (int i = 0; i < pathNodes.Length; i++)
            {
                // 根据NodeType选择不同颜色，这一段仅用于辅助标出地形位置，与gizmos路径没有对应关系
                switch (pathNodes[i].NodeType)
                {
                    case LJPathNodeType.Move:
                        Gizmos.color = Color.green;
                        break;
                    case LJPathNodeType.Fight:
                        Gizmos.color = Color.red;
                        break;
                    // Only Move and Fight have a colour; any other NodeType value throws and stops
                    // the gizmo drawing.
                    default:
                        throw new Exception("Should never get here.");
                }
                // The node itself gets the larger marker; its five reference points below get
                // smaller ones.
                Gizmos.DrawWireSphere(pathNodes[i].transform.position, 0.5f);

                // sphere的point集合
                for (int j = 1; j <= 5; j++)
                {
                    // sphere
                    Transform sphere = pathNodes[i].transform.FindChild("Sphere" + j);
                    // point
                    Gizmos.DrawWireSphere(sphere.position, 0.25f);
                }
            }
        }

        /// <summary>
        /// 用来创建LJPathNode，前置标签为Node的有0.5的高度
        /// </summary>
        public GameObject CreateNode(Vector3 pos)
        {
            // Computed before the new object exists, so only the nodes already present are
            // counted.
            float id = GetNextNodeID();

            GameObject go = new GameObject();
            go.transform.parent = transform;
            // The new node sits half a unit above the given position, for example pos (3, 0, 7)
            // gives (3, 0.5, 7).
            go.transform.position = new Vector3(pos.x, pos.y + 0.5f, pos.z);
            go.name = "Node" + id;

            LJPathNode node = go.AddComponent<LJPathNode>();
            node.NodeId = id;

            // 生成5个路径参考点
            GameObject sphere1 = new GameObject("Sphere1");
            sphere1.transform.parent = go.transform;
            // The five reference children form a plus sign in the node's local space: Sphere1 at
            // +2 x, Sphere2 at the centre, Sphere3 at +2 z, Sphere4 at -2 z and Sphere5 at -2 x;
            // their names must match the lookups in OnDrawGizmos.
            sphere1.transform.localPosition = new Vector3(2, 0, 0);

            GameObject sphere2 = new GameObject("Sphere2");
            sphere2.transform.parent = go.transform;
            sphere2.transform.localPosition = new Vector3(0, 0, 0);

            GameObject sphere3 = new GameObject("Sphere3");
            sphere3.transform.parent = go.transform;
            sphere3.transform.localPosition = new Vector3(0, 0, 2);

            GameObject sphere4 = new GameObject("Sphere4");
            sphere4.transform.parent = go.transform;
            sphere4.transform.localPosition = new Vector3(0, 0, -2);

            GameObject sphere5 = new GameObject("Sphere5");
            sphere5.transform.parent = go.transform;
            sphere5.transform.localPosition = new Vector3(-2, 0, 0);

            return go;
        }

        /// <summary>
        /// 这里查询创建的Node里最大的NodeID+1
        /// </summary>
        private float GetNextNodeID()
        {
            // Starts at 0, so with no nodes the first ID is 1, and IDs at or below 0 never raise
            // the result.
            float id = 0;
            LJPathNode[] nodes = GetComponentsInChildren<LJPathNode>();

            for (int i = 0; i < nodes.Length; i++)
            {
                if (id < nodes[i].NodeId)
                {
                    id = nodes[i].NodeId;
                }
            }

            // Example: nodes with IDs 1, 2 and 5 give 6; gaps left by removed nodes are not
            // reused.
            return id = id + 1;
        }

        public static List<SplinePoint> CreateSpline(LJPathNode[] pathNodes, Vector3[] pathPoints)
        {
            // Entries come in path order: each node point flagged IsNode with its index into
            // pathNodes, then the curve samples up to the next node, and the last node point
            // closes the list.
            List<SplinePoint> resultList = new List<SplinePoint>();
            // pathPoints needs at least two entries, and pathNodes must match it in order and
            // length, because segment i reads pathNodes[i] for its curve factor.
            Vector3[] realPoints = PathControlPointGenerator(pathPoints);

            // realPoints is two longer than pathPoints, so this runs once per pair of neighbouring
            // nodes; with 3 nodes realPoints has 5 entries and i takes 0 and 1.
            for (int i = 0; i < realPoints.Length - 3; ++i) 
			{	
				Vector3 p0 = realPoints[i];
				Vector3 p1 = realPoints[i + 1];
				Vector3 p2 = realPoints[i + 2];
				Vector3 p3 = realPoints[i + 3];
				// 注意pathNodes和realPoints之间的对应关系。realPoints多了首尾两个时间点，所以当前的p1等于pathNodes[i + 1 - 1]
				int p1NodeIndex = i + 1 -1;
				// p2等于pathNodes[i + 2 - 1];
				int p2NodeIndex = i + 2 -1;

				// 取出两个节点间的曲线系数，应用到Spline上
				int curveFactor = pathNodes[p1NodeIndex].PathCurveFactor;

				// 时间点
				resultList.Add(new SplinePoint(true, p1NodeIndex, p1));
				// 开始循环处理列表之前，先生成p1时间点，然后根据CurveFactor计算出p1~p2之前的曲线坐标
				for (int j=1; j < curveFactor; ++j)
				{
					// t moves in equal steps strictly between 0 and 1, so node ends are not
					// repeated; a factor of 4 samples at 0.25, 0.5 and 0.75, and a factor of 1 or
					// less adds none.
					float t = (float)j / (float)curveFactor;
					// Spline位置
					Vector3 pos = CatmullRom(p0, p1, p2, p3, t);
					// Spline
					resultList.Add(new SplinePoint(false, 0, pos));
				}
				// 渲染结束前添加P2
				if (i == realPoints.Length - 4)
				{
					// 时间点
					resultList.Add(new SplinePoint(true, p2NodeIndex, p2));
				}
			}

            // Example: 3 nodes with factor 4 give 1 + 3 points per segment over 2 segments, plus
            // the closing node, so 9 points.
            return resultList;
        }

        /// <summary>
        /// 绘制LJPathNode之间的Spline路径，两个Node首尾曲线连接
        /// </summary>
        private static void DrawPathHelper(LJPathNode[] pathNodes, Vector3[] pathPoints, Color color)
        {
            // Same padding as in CreateSpline, so segment i again runs from pathPoints[i] to
            // pathPoints[i + 1].
            Vector3[] realPoints = PathControlPointGenerator(pathPoints);

            for (int i = 0; i < realPoints.Length - 3; ++i) 
			{	
				Vector3 p0 = realPoints[i];
				Vector3 p1 = realPoints[i + 1];
				Vector3 p2 = realPoints[i + 2];
				Vector3 p3 = realPoints[i + 3];
				// 注意pathNodes和realPoints之间的对应关系。realPoints多了首尾两个时间点，所以当前的p1等于pathNodes[i + 1 - 1]
				int p1NodeIndex = i + 1 - 1;

				// 取出两个节点间的曲线系数，应用到Spline上
				int curveFactor = pathNodes[p1NodeIndex].PathCurveFactor;

                // 绘制Sphere
                Gizmos.DrawSphere (p1, 0.1f);

                // 绘制Line
                Vector3 lastPos = p1;
                // Each sample is joined to the previous one, so a factor of 1 draws a single
                // straight line from p1 to p2.
                for (int j=1; j < curveFactor; ++j)
                {
                    float t = (float)j / (float)curveFactor;
                    Vector3 pos = CatmullRom(p0, p1, p2, p3, t);
                    Gizmos.DrawSphere (pos, 0.1f);
                    Gizmos.DrawLine (lastPos, pos);
                    lastPos = pos;
                }
                // The chain always ends exactly on p2, which is the next segment's p1.
                Gizmos.DrawLine (lastPos, p2);
                
                // 最后一次
                if (i == realPoints.Length - 4) 
                {
                    // Each segment marks only its own start, so the last node's marker is drawn
                    // here once.
                    Gizmos.DrawSphere (p2, 0.1f);
                }
			}
        }

        /// <summary>
        /// Catmull-Rom曲线算法的借点公式
        /// </summary>
        private static Vector3[] PathControlPointGenerator(Vector3[] pathPoints)
        {
            Vector3[] realPoints;
            // Fewer than two points give null because there is no step to extrapolate the end
            // points from.
            if (pathPoints == null || pathPoints.Length < 2) 
            {
                return null;
            }

            // Catmull-Rom曲线计算非起始位置的点时，需要起始位置两个位置点的值，所以实际长度要在两外部加上离初始位置两步的距离处，作为参照点
            int extraPointCount = 2;
            realPoints = new Vector3[pathPoints.Length + extraPointCount];
            Array.Copy(pathPoints, 0, realPoints, 1, pathPoints.Length);
            // The phantom first point mirrors the second real point through the first; points
            // (0,0,0) and (1,0,0) put it at (-1,0,0).
            realPoints[0] = realPoints[1] + (realPoints[1] - realPoints[2]);
            // The phantom last point continues the final step so both real ends have a neighbour;
            // ending with (1,0,0) then (2,0,0) puts it at (3,0,0).
            realPoints[realPoints.Length - 1] = realPoints[realPoints.Length - 2] + (realPoints[realPoints.Length - 2] - realPoints[realPoints.Length - 3]);

            return realPoints;
        }

        /// <summary>
        /// 生成Catmull-Rom曲线路径上的点
        /// </summary>
        private static Vector3 CatmullRom ( Vector3 a, Vector3 b, Vector3 c, Vector3 d, float t ) 
		{
			// Formula for the CatmulRom spline
			// the t parameter would be a in the range from 0 to 1
			var s = 0.5f;
			// The cubic gives b at t = 0 and c at t = 1, with tangent s(c - a) at b and s(d - b)
			// at c, so consecutive segments meet with the same tangent.
			Vector3 c1 = b;
			Vector3 c2 = s * ( c - a );
			Vector3 c3 = 3 * ( c - b ) - s * ( d - b ) - 2 * s * ( c - a );
			Vector3 c4 = -2 * ( c - b ) + s * ( d - b ) + s * ( c - a );
			Vector3 P = ( c4 * t * t * t + c3 * t * t + c2 * t + c1 );
			return P;
		}

        /// <summary>
        /// 存储Spline中每个时间点的数据
        /// </summary>
        public class SplinePoint
        {
            /// <summary>
            /// IsNode marks a point that is a node position; NodeIndex is its index in the sorted
            /// node array and is 0 for curve samples.
            /// </summary>
            public bool IsNode;
            public int NodeIndex;
            public Vector3 Point;

            public SplinePoint(bool isNode, int nodeIndex, Vector3 point)
            {
                IsNode = isNode;
                NodeIndex = nodeIndex;
                Point = point;
            }
        }
    }

    /// <summary>
    /// 路径管理器的节点定义，每一个节点都有位置、类型、附属信息
    /// </summary>
    public class LJPathNode : MonoBehaviour, System.IComparable
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        public float NodeId;
        /// <summary>
        /// 类型（影响Gizmoz显示的颜色）
        /// </summary>
        public LJPathNodeType NodeType;

        /// <summary>
        /// 节点间路线曲率，默认0曲率=1分暂停时间点
        /// </summary>
        public int PathCurveFactor = 1;

        /// <summary>
        /// 节点的机位属性，包括机位距离、高度以及角度
        /// </summary>
        public float CameraDistance = 20;
        public float CameraHeight = 5;
        public float CameraAngle = 90;

        /// <summary>
        /// 按NodeId来进行排序
        /// </summary>
        public int CompareTo(object obj)
        {
            // 判断类型是否符合排序，只取和NodeId有关的信息
            if (obj is LJPathNode)
            {
                // Sorting is ascending by NodeId; nodes with equal IDs compare as equal, and
                // Array.Sort gives them no fixed order.
                LJPathNode node = obj as LJPathNode;
                return this.NodeId.CompareTo(node.NodeId);
            }

            // Anything that is not a node ranks after this one.
            return 1;
        }

        public void Rename()
        {
            // Uses the same naming as CreateNode, so after NodeId changes the object name matches
            // again.
            gameObject.name = "Node" + NodeId;
        }
    }
}
