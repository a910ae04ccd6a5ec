using UnityEngine;

public class PointsCounterLabel : MonoBehaviour {
	
	[SerializeField] private PointsCounter pointsCounter;
	private UILabel label;

	private int labelScore;
	private int counterScore;

	// Use this for initialization
	void Start () {
	
		label = GetComponent<UILabel>();
		// -1 never equals a point count, so the first LateUpdate always writes the label.
		labelScore = -1;

	}
	
	// Update is called once per frame
	void LateUpdate () {

		counterScore = pointsCounter.getPoints();

		// Text is rewritten only when the score changes.
		if (labelScore != counterScore){
			
			labelScore = counterScore;
			
			label.text = labelScore.ToString();
			
		} 
		
	}

}
