using System.Collections.Generic;

/// <summary>
/// The banner strip above the home views. Each campaign from show_home's top_banners shows its
/// "title", one line each.
/// </summary>
public class AnnoucementPanel : GeneralScript
{
	public UILabel bannerLabel;

	public void CreateBanners(List<JSONObject> banners)
	{
		List<string> titles = new List<string>();
		foreach (JSONObject banner in banners) {
			titles.Add(GetStringForKey(banner, "title"));
		}
		bannerLabel.text = string.Join("\n", titles);
	}
}
