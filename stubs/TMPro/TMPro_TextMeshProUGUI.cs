// Stand-in for TextMeshPro: TextMeshProUGUI, the UI text component.
namespace TMPro
{
	public partial class TextMeshProUGUI : TMP_Text
	{
	}
}
