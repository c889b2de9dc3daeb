using UnityEngine;
using UnityEngine.UI;

public class TooltipManager : MonoBehaviour {

	private GameObject toolTip;
	private Image image;
	private Text text;
	private bool showingTooltip;
	private float showTimestamp = 6f;
	private float showDuration = 6f;

	private void Start() {
		toolTip = transform.Find("ToolTip").gameObject;
		image = toolTip.transform.Find("Image").GetComponent<Image>();
		text = toolTip.transform.Find("Text").GetComponent<Text>();
		toolTip.SetActive(false);
	}

	private void Update() {
		// close the tooltip after short while
		if (showingTooltip && showTimestamp < Time.time) {
			toolTip.SetActive(false);
			showingTooltip = false;
		}
	}
	
	/// <summary>
	/// tipText will get displayed only once and you can override this by setting the playerpref on controller (don't);
	/// </summary>
	public void ShowToolTip (Sprite tipImage, string tipText) {
		// The tip text itself is the PlayerPrefs key, so editing a message makes it count as
		// unseen; while a tip is showing, new ones are dropped, not queued.
		if (showingTooltip || PlayerPrefs.GetInt(tipText, 0) == 1) {
			// already showing or already seen this tooltip
			return;
		}

		text.text = tipText;

		// A null image leaves the previous sprite in place.
		if (tipImage != null) {
			image.sprite = tipImage;
		}
		
		toolTip.SetActive(true);
		PlayerPrefs.SetInt(tipText, 1);

		// show tooltip
		showTimestamp = Time.time + showDuration;
		showingTooltip = true;
	}

}
