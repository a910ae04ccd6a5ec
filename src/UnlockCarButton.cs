/*
 * Spends credits to unlock a car: the selected car at its listed price, or a random car for 50.
 * The unlock happens only if removeCredits reports success.
 */
using UnityEngine;

public class UnlockCarButton : MonoBehaviour {

	[SerializeField] private CarsTouchSwipe carsTouchSwipe;
	[SerializeField] private CreditsManager creditsManager;
	[SerializeField] private bool randomCar;

	private void OnClick(){
		if(!randomCar){
			if(creditsManager.removeCredits(carsTouchSwipe.carPrices[carsTouchSwipe.getSelectedCarNumber()])){
				carsTouchSwipe.unlockSelectedCarWithAnim();
			}
		}else{
			if(creditsManager.removeCredits(50)){
				carsTouchSwipe.unlockRandomCar();
			}
		}
	}
}
