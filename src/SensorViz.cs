/*
 * Draws per-frame sensor overlays for the loaded robot. Each Update hides the compass, rewinds the
 * line pool and broadcasts DrawViz with this component to the robot's hierarchy. Receivers then
 * call DrawLines or SetCompassDisplay. Each DrawLines call takes the next pooled LineMesh, which
 * builds a camera-facing ribbon mesh and queues it for that frame only.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SensorViz : MonoBehaviour
{
	private Transform robot;
	Vector3 offset = Vector3.zero;

	/// <summary>
	/// Pool of LineMesh objects kept across frames; lineIndex counts the DrawLines calls made so
	/// far this frame.
	/// </summary>
	List<LineMesh> lineMeshes;
	int lineIndex = 0;

	public Material lineMaterial;
	public GameObject compassDisplay;
	private GameObject compassDisplayInstance;

	void Awake()
	{
		ChallengeManager cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
		if (cm != null)
		{
			cm.RobotLoaded += OnRobotLoad;
			if (cm.currentRobot)
				OnRobotLoad(cm.currentRobot.transform);
		}
		lineMeshes = new List<LineMesh>();
	}

	void OnDisable()
	{
		if (compassDisplayInstance)
			compassDisplayInstance.SetActive(false);
	}

	void OnRobotLoad(Transform robot)
	{
		this.robot = robot;
		// The bounds center is stored in the robot's local space so TransformPoint keeps it
		// attached as the robot moves and turns.
		offset = robot.InverseTransformPoint(robot.GetComponent<RobotControl>().CalculateBounds().center);
	}

	public void SetCompassDisplay(float relativeHeading)
	{
		if (!compassDisplayInstance)
		{
			compassDisplayInstance = (GameObject) Instantiate(compassDisplay);
			compassDisplayInstance.transform.rotation = Quaternion.FromToRotation(Vector3.forward, Vector3.down);
		}
		compassDisplayInstance.SetActive(true);
		// Needs a loaded robot, since robot is used without a check; the display floats 1 unit
		// above the robot's bounds center.
		Vector3 pos = robot.TransformPoint(offset);
		pos.y += 1;
		compassDisplayInstance.transform.position = pos;
		// The heading turns about world up on top of the rotation VectorHelper.AlignedComponent
		// derives from the robot's rotation and world up.
		compassDisplayInstance.transform.rotation = Quaternion.AngleAxis(relativeHeading, Vector3.up) * VectorHelper.AlignedComponent(robot.rotation, Vector3.up);
	}

	public void DrawLines(IEnumerable<IEnumerable<Vector3>> lines, Color color, float lineWidth = 0.005f)
	{
		// The pool grows only when a frame makes more calls than any before it. Each call gets its
		// own mesh and material, so one call's color and vertices do not overwrite another queued
		// in the same frame.
		if (lineIndex >= lineMeshes.Count)
			lineMeshes.Add(new LineMesh(lineMaterial));
		lineMeshes[lineIndex].DrawLines(lines, Camera.main, color, lineWidth);
		lineIndex++;
	}

	void Update()
	{
		if (compassDisplayInstance)
			compassDisplayInstance.SetActive(false);
		// The compass and the line index are reset before the broadcast, so only what DrawViz
		// receivers request this frame is shown.
		lineIndex = 0;

		if (robot)
			robot.BroadcastMessage("DrawViz", this, SendMessageOptions.DontRequireReceiver);
	}
}

public class LineMesh
{
	Mesh mesh;
	Material mat;

	public LineMesh(Material lineMaterial)
	{
		mesh = new Mesh();
		mat = new Material(lineMaterial);
	}

	public void DrawLines(IEnumerable<IEnumerable<Vector3>> lines, Camera camera, Color color, float lineWidth)
	{
		mat.color = color;

		// Two vertices per point, and two triangles (6 indices) per segment: a 3-point line needs
		// 6 vertices and 12 indices.
		Vector3[] vertices = new Vector3[lines.Sum(l => l.Count()) * 2];
		Vector2[] texCoords = new Vector2[vertices.Length];
		int[] triangles = new int[lines.Sum(l => l.Count() - 1) * 6];

		int vertexIndex = 0;
		int triIndex = 0;

		// Halved because the offset is applied to both sides of the point.
		lineWidth /= 2;

		foreach (var line in lines)
		{
			for (int i = 0; i < line.Count(); i++)
			{
				var point = line.ElementAt(i);
				// An exception for a point is swallowed, which leaves its vertices and triangles
				// unwritten; the count checks after the loop then log a warning.
				try
				{
					// The view ray through the point, crossed with the line's tangent, gives a
					// side vector perpendicular to both, so the ribbon faces the camera.
					var forward = camera.ViewportPointToRay(camera.WorldToViewportPoint(point)).direction;
					Vector3 tangent;
					// End points use a one-sided difference and interior points a central
					// difference.
					if (i == 0)
					{
						tangent = line.ElementAt(i + 1) - point;
					}
					else if (i == line.Count() - 1)
					{
						tangent = point - line.ElementAt(i - 1);
					}
					else
					{
						tangent = line.ElementAt(i + 1) - line.ElementAt(i - 1);
					}

					Vector3 normal = Vector3.Cross(tangent, forward);
					normal.Normalize();

					normal *= lineWidth;

					vertices[vertexIndex] = point + normal;
					// u runs from 0 to 1 along the line; v is 1 on the plus side and 0 on the
					// minus side.
					texCoords[vertexIndex] = new Vector2((float)i / (line.Count() - 1), 1);
					vertexIndex++;

					vertices[vertexIndex] = point - normal;
					texCoords[vertexIndex] = new Vector2((float)i / (line.Count() - 1), 0);
					vertexIndex++;

					// Joins the previous pair (plus at -4, minus at -3) with this pair (-2, -1)
					// into a quad; the first segment gives 0,1,2 and 1,3,2.
					if (i > 0)
					{
						triangles[triIndex++] = vertexIndex - 4;
						triangles[triIndex++] = vertexIndex - 3;
						triangles[triIndex++] = vertexIndex - 2;

						triangles[triIndex++] = vertexIndex - 3;
						triangles[triIndex++] = vertexIndex - 1;
						triangles[triIndex++] = vertexIndex - 2;
					}

				}
				catch { }
			}
		}

		if (triIndex != triangles.Length)
			Debug.LogWarning("Triangle count mismatch");
		if (vertexIndex != vertices.Length)
			Debug.LogWarning("Vertex count mismatch");

		// Clearing first keeps old triangle indices from pointing past a shorter new vertex array.
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.uv = texCoords;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();

		// Vertices are already in world space, hence the identity matrix; the mesh goes on layer 0
		// and only into the given camera.
		Graphics.DrawMesh(mesh, Matrix4x4.identity, mat, 0, camera);
	}
}
