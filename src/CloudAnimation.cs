/*
 * Drifts six child clouds sideways without end. Start takes children 0–5 in order and gives each a
 * random speed by layer. Update moves each cloud in a fixed direction and wraps it to the opposite
 * edge at ±cutoffpoint. The inspector list speeds needs at least six entries, since Start
 * overwrites them and Update reads indices 0–5.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudAnimation : MonoBehaviour
{
	public static CloudAnimation instance;
	void Awake()
	{
		instance = this;
	}
	private GameObject backCloud1;
	private GameObject backCloud2;
	private GameObject middleCloud;
	private GameObject frontCloud1;
	private GameObject frontCloud2;
	private GameObject frontCloud3;
	private float cutoffpoint = 260;
	public List<float> speeds;
	// Use this for initialization
	void Start ()
	{
		backCloud1 = transform.GetChild(0).gameObject;
		backCloud2 = transform.GetChild(1).gameObject;
		middleCloud = transform.GetChild(2).gameObject;
		frontCloud1 = transform.GetChild(3).gameObject;
		frontCloud2 = transform.GetChild(4).gameObject;
		frontCloud3 = transform.GetChild(5).gameObject;

		// Back layers get 0.05–0.09, the middle 0.1–0.14 and the front 0.15–0.2, before scaling.
		for(int i = 0; i<2; i++)
		{
			speeds[i] = Random.Range(0.05f, 0.09f);
		}

		speeds[2] = Random.Range(0.1f, 0.14f);

		for(int i = 3; i<speeds.Count; i++)
		{
			speeds[i] = Random.Range(0.15f, 0.2f);
		}

		for (int i = 0; i < speeds.Count; i++) {
			// Scaled by 50 and rounded to 4 places, so 0.07 becomes 3.5 local units per second.
			speeds[i] = (float)System.Math.Round(speeds[i]*50, 4);
		}
	}

	void Update()
	{
		MoveCloud (backCloud1, -1, speeds[0]);
		MoveCloud (backCloud2, 1, speeds[1]);
		MoveCloud (middleCloud, -1, speeds[2]);
		MoveCloud (frontCloud1, -1, speeds[3]);
		MoveCloud (frontCloud2, 1, speeds[4]);
		MoveCloud (frontCloud3, 1, speeds[5]);
	}

	void MoveCloud(GameObject theCloud, int dir, float theSpeed)
	{
		// The wrap is checked before moving, so a cloud heading left that reaches x = -260
		// reappears at 260 on the next call.
		if (dir == -1) {
			if (theCloud.transform.localPosition.x <= -cutoffpoint) {
				theCloud.transform.localPosition = new Vector3 (cutoffpoint, theCloud.transform.localPosition.y, theCloud.transform.localPosition.z);
			}
		} else if (dir == 1)
		{
			if (theCloud.transform.localPosition.x >= cutoffpoint) {
				theCloud.transform.localPosition = new Vector3 (-cutoffpoint, theCloud.transform.localPosition.y, theCloud.transform.localPosition.z);
			}
		}
		theCloud.transform.localPosition = new Vector3 (theCloud.transform.localPosition.x + (dir * (theSpeed*Time.deltaTime)), theCloud.transform.localPosition.y, theCloud.transform.localPosition.z);
	}
}
