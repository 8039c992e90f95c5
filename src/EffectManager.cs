/*
 * Moves its particle system under the bike's "effectParent" child and plays it only while the bike
 * scrapes on either side. It mirrors the parent's local x and the effect's yaw to the scraping
 * side. _isParentOnRight records the current side, so flips happen only on a change. Start assumes
 * the right side.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	private void Start()
	{
        this._bike = BikeControlEx.instance;
		this._scrapeParentTrans = this._bike.transform.Find("effectParent");
		this._scrapeEffectTrans = base.transform;
		this._scrapeEffectParticles = this._scrapeEffectTrans.GetComponent<ParticleSystem>();
        this._scrapeEffectParticles.Stop();
		this._isParentOnRight = true;
		this._scrapeEffectTrans.parent = this._scrapeParentTrans;
		this._scrapeEffectTrans.localPosition = Vector3.zero;
		this._scrapeEffectTrans.localRotation = Quaternion.Euler(0f, 160f, 180f);
		this._scrapeEffectTrans.localScale = Vector3.one;
	}

	private void FixedUpdate()
	{
        // The check runs in FixedUpdate, so the effect follows physics steps rather than frames.
        if (this._bike.isScrapingLeft || this._bike.isScrapingRight)
		{
        	if (!this._scrapeEffectParticles.isPlaying)
			{
				this._scrapeEffectParticles.Play();
        	}
            if (this._bike.isScrapingLeft && this._isParentOnRight)
			{
				// Taking the absolute value before negating puts the parent on the left whatever
				// sign its x had before.
				this._scrapeParentTrans.localPosition = new Vector3(-Mathf.Abs(this._scrapeParentTrans.localPosition.x), this._scrapeParentTrans.localPosition.y, this._scrapeParentTrans.localPosition.z);
				this._scrapeEffectTrans.localRotation = Quaternion.Euler(0f, -160f, 180f);
				this._isParentOnRight = false;
			}
            // Only right-side scraping switches back, so when both sides scrape, the left side
            // wins.
            if (!this._bike.isScrapingLeft && !this._isParentOnRight)
			{
				this._scrapeParentTrans.localPosition = new Vector3(Mathf.Abs(this._scrapeParentTrans.localPosition.x), this._scrapeParentTrans.localPosition.y, this._scrapeParentTrans.localPosition.z);
				this._scrapeEffectTrans.localRotation = Quaternion.Euler(0f, 160f, 180f);
				this._isParentOnRight = true;
			}
		}
		else if (this._scrapeEffectParticles.isPlaying)
		{
			this._scrapeEffectParticles.Stop();
		}
	}

	private ParticleSystem _scrapeEffectParticles;

	private Transform _scrapeEffectTrans;

	private Transform _scrapeParentTrans;

	private BikeControlEx _bike;

	private bool _isParentOnRight = true;
}
