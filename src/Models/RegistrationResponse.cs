/*
 * Shapes for the registration response and security questions. RegistrationResponse wraps a
 * success string, a message and the user model. GetSecurityQuestion pairs the offered questions
 * with a Data block of the user's saved answers and verification entries.
 */
using System.Collections.Generic;

namespace Cytanix.Models
{
    public class RegistrationResponse
    {
        public string success { get; set; }
        public string message { get; set; }
        public UserRegistrationModel data { get; set; }
    }
    public class Answers
    {
        public int QuestionId { get; set; }
        public string Answer { get; set; }
        /// <summary>
        /// This is the only constructor, so creating an Answers always requires both a question id
        /// and an answer text.
        /// </summary>
        public Answers(int QId, string Ans)
        {
            QuestionId = QId;
            Answer = Ans;
        }
    }

    public class Verification
    {
        public string verificationCode { get; set; }
        public string createdOn { get; set; }
        public string expiresOn { get; set; }
        public string verifiedOn { get; set; }
        public string verifiedIp { get; set; }
        public string verifiedMachine { get; set; }
        public int status { get; set; }
    }
    public class Data
    {
        public List<Answers> userSecurityQuestions { get; set; }
        public List<Verification> userVerification { get; set; }
    }
    public class GetSecurityQuestion
    {
        public Data Data { get; set; }
        public List<SecurityQuestions> SecurityQuestion { get; set; }
    }
}
