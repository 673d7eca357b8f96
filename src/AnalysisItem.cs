/*
 * Holds a description and a code, both set once in the constructor and exposed only through
 * read-only properties.
 */
namespace cyriLix
{
	/// <summary>
	/// Summary description for AnalysisItem.
	/// </summary>
	public class AnalysisItem
	{
		public AnalysisItem(string Description, string Code)
		{
			m_Display = Description;
			m_Value = Code;
		}
		private string m_Display, m_Value;

		public string Description
		{
			get
			{
				return m_Display;
			}
		}
		public string Code
		{
			get
			{
				return m_Value;
			}
		}
	}
}
