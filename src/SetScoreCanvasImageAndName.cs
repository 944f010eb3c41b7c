/*
 * Copies a shop item's sprite and name into a named child image and text on enable, then on demand
 * pushes them to the shared score canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetScoreCanvasImageAndName : MonoBehaviour{

	[SerializeField]
	private string imageName = "Image";

	[SerializeField]
	private string nameTextName = "NameText";

    void OnEnable(){
        // Searches inactive children too; when found, its info fills the imageName and
        // nameTextName children.
        if(GetComponentInChildren<SetShopItemInfo>(true)){
         ShopItemInfo shopItem =  GetComponentInChildren<SetShopItemInfo>(true).shopItemInfo;
          transform.Find(imageName).GetComponent<Image>().sprite = shopItem.Sprite;
          transform.Find(nameTextName).GetComponent<Text>().text = shopItem.Name;
        }
    }

	public void SetCanvasInfo(){
        // transform.Find searches by child name, so both children must exist under these names;
        // the current shot mini game is then marked as being for a planet.
        ScoreCanvas.Instance.image.sprite = transform.Find(imageName).GetComponent<Image>().sprite;
        ScoreCanvas.Instance.nameText.text = transform.Find(nameTextName).GetComponent<Text>().text;
        MiniGameManager.Instance.currentShotMiniGame.SetIsForPlanet(true);
	}
}
