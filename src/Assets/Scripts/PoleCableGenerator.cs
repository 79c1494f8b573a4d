/*
 * Draws a LineRenderer polyline through a list of cable points. Spans are straight unless two
 * Curve points meet; such a span is split into sagging segments. DrawLine runs from the context
 * menu in two passes. The first pass counts the vertices each pair of points needs and sizes the
 * renderer. The second pass writes the positions in the same order, so both passes must treat each
 * pair of point types the same way.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(LineRenderer))]
public class PoleCableGenerator : MonoBehaviour {
	[SerializeField]
	bool updatingOnEditor = true;

	[SerializeField]
	PoleCableGeneratorPoint[] Points;
	[SerializeField]
	[Range (1, 8)]
	int segmentsBetweenPoints = 8;
	[SerializeField]
	float sagHeight = 1;

	/// <summary>
	/// Scratch fields shared by both loops of DrawLine instead of locals.
	/// </summary>
	int i, j;
	int countPoints, countVertices;
	int vertexTemp;
	float distanceTemp;
	float floatTemp;
	float sagHeightDivided;
	float deltaX, deltaZ;
	Vector3 directionTemp, v3Temp;
	Transform transformTemp;
	GameObject gameobjectTemp;
	LineRenderer myLineRenderer;

	[ContextMenu ("_DrawLine")]
	void DrawLine () {
		countPoints = Points.Length;
		myLineRenderer = GetComponent<LineRenderer> ();
		myLineRenderer.SetVertexCount (0);
		// Starts at 1 for the first point. A Curve-to-Curve pair adds segmentsBetweenPoints and
		// any other pair adds 1: points Straight, Curve, Curve with 8 segments give 1 + 1 + 8 =
		// 10.
		countVertices = 1;
		for (i = 0; i < countPoints; i++) {
			switch (Points [i].GetType ()) {
			case PoleCableGeneratorPoint.PointType.Straight:
				if (i + 1 < countPoints) {
					countVertices++;
				}
				break;
			case PoleCableGeneratorPoint.PointType.Curve:
				if (i + 1 < countPoints) {
					if (Points [i + 1].GetType () == PoleCableGeneratorPoint.PointType.Curve) {
						countVertices += segmentsBetweenPoints;
					} else {
						countVertices++;
					}
				}
				break;
			}
		}

		myLineRenderer.SetVertexCount (countVertices);
		// At least one point is needed, since vertex 0 is read from Points[0].
		myLineRenderer.SetPosition (0, Points [0].GetPosition ());

		vertexTemp = 1;
		for (i = 0; i < countPoints; i++) {
			if (i + 1 < countPoints) {
				switch (Points [i + 1].GetType ()) {
				case PoleCableGeneratorPoint.PointType.Straight:
					myLineRenderer.SetPosition (vertexTemp, Points [i + 1].GetPosition ());
					vertexTemp++;
					break;
				case PoleCableGeneratorPoint.PointType.Curve:
					if (Points [i].GetType () == PoleCableGeneratorPoint.PointType.Straight) {
						myLineRenderer.SetPosition (vertexTemp, Points [i + 1].GetPosition ());
						vertexTemp++;
					} else {
						distanceTemp = Vector3.Distance (Points [i].GetPosition (), Points [i + 1].GetPosition ());
						sagHeightDivided = sagHeight / 10;
						for (j = 1; j <= segmentsBetweenPoints; j++) {
							deltaX = Points [i + 1].GetPosition ().x - Points [i].GetPosition ().x;
							deltaZ = Points [i + 1].GetPosition ().z - Points [i].GetPosition ().z;
							v3Temp.x = Points [i].GetPosition ().x + deltaX * j / segmentsBetweenPoints;
							v3Temp.z = Points [i].GetPosition ().z + deltaZ * j / segmentsBetweenPoints;
							// Height is relative to the next point: it rises by sagHeight/10 times
							// (s/2 - j)²/s, then drops by sagHeight/5. With s = 8 and sagHeight 1,
							// j = 4 sits 0.2 below and j = 1 sits 0.0875 below.
							v3Temp.y = Points [i + 1].GetPosition ().y - sagHeightDivided * -(Mathf.Abs (segmentsBetweenPoints / 2.0f - j) * Mathf.Abs (segmentsBetweenPoints / 2.0f - j)) / (segmentsBetweenPoints) - sagHeightDivided * 2.0f;
							if (j != segmentsBetweenPoints) {
								myLineRenderer.SetPosition (vertexTemp, v3Temp);
							} else {
								myLineRenderer.SetPosition (vertexTemp, Points [i + 1].GetPosition ());
							}
							vertexTemp++;
						}
					}
					break;
				}
			} else {
				if (vertexTemp < countVertices) {
					myLineRenderer.SetPosition (vertexTemp, Points [i].GetPosition ());
					vertexTemp++;
				}
			}
		}
	}
}
