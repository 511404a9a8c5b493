using GoogleMobileAds.Api;

/// <summary>
/// The interstitial ads between rounds, under the id that Controle_Banner holds.
/// </summary>
public class Publicidade {

	private string intersticialId;
	private InterstitialAd intersticial;

	public Publicidade(string intersticialId)
	{
		this.intersticialId = intersticialId;
		RequestInterstitial();
	}

	public void RequestInterstitial()
	{
		intersticial = new InterstitialAd(intersticialId);
		intersticial.LoadAd();
	}

	/// <summary>
	/// Shows the interstitial only when one is loaded; after a show a new request is needed.
	/// </summary>
	public void AbrirAnuncio()
	{
		if (intersticial.IsLoaded())
		{
			intersticial.Show();
		}
	}
}
