using System.Collections.Generic;
using UnityEngine;

namespace CALVADOR.Data
{
    /// <summary>
    /// Asset holding every phone chat script, found by its dialogue ID.
    /// </summary>
    public class DialogueData_SO : ScriptableObject
    {
        public List<DialogueDetails> dialogueDetails = new List<DialogueDetails>();

        public DialogueDetails GetDialogueDetails(int id)
        {
            return dialogueDetails.Find(details => details.ID == id);
        }
    }
}
