using UnityEngine;

//Holds the mission's scenario (the environment): the objects under it, plus the prefab it loads from Resources
//when a path is set. UnloadScenario frees it all when the mission ends (game over screen).
public class ScenarioLoader : MonoBehaviour
{
	[SerializeField]
	private string scenarioPath;

	private GameObject scenario;

	private void Awake()
	{
		if (!string.IsNullOrEmpty(scenarioPath))
		{
			GameObject prefab = Resources.Load<GameObject>(scenarioPath);
			if (prefab != null)
			{
				scenario = Instantiate(prefab, transform);
				scenario.name = prefab.name;
			}
			else
			{
				Debug.LogWarning("ScenarioLoader: scenario '" + scenarioPath + "' not found.");
			}
		}
	}

	public void UnloadScenario()
	{
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
		scenario = null;

		Resources.UnloadUnusedAssets();
	}
}
