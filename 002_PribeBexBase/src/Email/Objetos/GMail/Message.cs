/*
 * Data shapes for Gmail API JSON: a label with its message and thread counts, and a request body
 * that adds and removes label ids on a message.
 */
using PribeBex.Base.WebApi.Objetos;

namespace PribeBex.Base.Email.Objetos.GMail;

public class Label : ObjetoBase
{
    public string id { get; set; }
    public string name { get; set; }

    public string messageListVisibility { get; set; }
    public string labelListVisibility { get; set; }

    public string type { get; set; }

    public int? messagesTotal { get; set; }
    public int? messagesUnread { get; set; }

    public int? threadsTotal { get; set; }
    public int? threadsUnread { get; set; }

}

public class EmailModify
{
    public List<string> addLabelIds { get; set; }
    public List<string> removeLabelIds { get; set; }
}

public class EmailModifyCorreoInsertadoEnInbox : EmailModify
{
    private const string GMAIL_LABELID_INBOX = "INBOX";
    private const string GMAIL_LABELID_SENT = "SENT";

    public EmailModifyCorreoInsertadoEnInbox()
    {
        // A newly inserted message gets the INBOX label, and an empty remove list is still sent.
        addLabelIds = [GMAIL_LABELID_INBOX];
        removeLabelIds = [];
    }
}
