using System.Collections.Generic;

/// <summary>
/// The remote-updatable app config; a higher versionCode replaces the one in use.
/// </summary>
public class AppConfig {
	public int versionCode;
	public AdMediationProfile adMediationProfile;
	public CPData cpData;
}

/// <summary>
/// Cross-promotion units and the categories they are shown in.
/// </summary>
public class CPData {
	public List<CPUnitData> cpUnitData;
	public List<CPCategoryProfile> cpCategoryProfiles;
}

public class CPUnitData {
	public string category;
	public CPType cpType;
	/// <summary>
	/// Scheme of the promoted app, without "://"; empty sends every tap to the store.
	/// </summary>
	public string urlScheme;
	public string storeURL;
	public string imageURL;
	public string imageURLHD;
}

public class CPCategoryProfile {
	public string name;
	public string iconID;
	public int order;
	public CPPanelType type;
}
