/*
 * View whose empty Start and Update overrides stop BaseView's versions from running.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubLevelView : BaseView
{
		public override void Start ()
		{
		}
	
		public override void Update ()
		{
		}
}
