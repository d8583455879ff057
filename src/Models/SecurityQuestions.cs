/*
 * One security question: its id, sequence number, title, entered value, and flags that show or
 * hide the previous and next controls.
 */
namespace Cytanix.Models
{
	public class SecurityQuestions
	{
        public int SQId { get; set; }
        public int Seqno { get; set; }
        public string SQTitle { get; set; }
        public string Value { get; set; }
        public bool IsPrevVisible { get; set; }
        public bool IsNextVisible { get; set; }
	}
}
