/*
 * Positions a fake ruby balance over the real one, and reports when the player acknowledges the
 * guide.
 */
using UnityEngine;

public class RemoveAdsGuide : NoviceGuide
{
	public Transform rubyBalanceTrans;
	public Transform fakeRubyBalanceTrans;

	public void InitGuide ()
	{
		fakeRubyBalanceTrans.position = rubyBalanceTrans.position;
	}

	public void GotIt()
	{
		ReportDataManager.Removeads_explain();
	}
}
