/// <summary>
/// Normalize trims and lower-cases invariantly and passes null through; the comparison ignores case
/// ordinally.
/// </summary>
public class StringUtil {
	
	public static string Normalize(string text){
		if(text == null){
			return null;
		}
		return text.Trim().ToLowerInvariant();
	}
	
	public static bool AreEqualIgnoringCase(string lhs, string rhs){
		return string.Equals(lhs, rhs, System.StringComparison.OrdinalIgnoreCase);
	}
}
