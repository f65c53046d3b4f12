/*
 * A view holding a LevelEditor reference and two Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddDefaultBallView : BaseView {

	public LevelEditor levelEditor;

	public Text DefaultBallText;

	public Text LevelNo;
}
