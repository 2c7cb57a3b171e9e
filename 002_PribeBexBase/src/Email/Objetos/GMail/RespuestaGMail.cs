/*
 * Response types for the Gmail REST API, shaped to match its JSON field names so they can be
 * deserialized directly. Most response types derive from ObjetoBase, which carries the optional
 * error object Gmail returns in place of data. Callers check ObjetoErrorTieneError after
 * deserializing and turn the error into an exception with ObjetoErrorExcepcion. Message lists hold
 * only ids and thread ids per entry, with a page token for the next page. Full messages add the
 * payload headers, body and raw content.
 */
using PribeBex.Base.Res;
using PribeBex.Base.WebApi.Objetos;
using System.Text.Json.Serialization;

namespace PribeBex.Base.Email.Objetos.GMail;

public class Labels : ObjetoBase
{
    /// <summary>
    /// Result of listing a mailbox's labels.
    /// </summary>
    public List<Label> labels { get; set; }
}

/// <summary>
/// Exception type for Gmail API failures, carrying only a message.
/// </summary>
public class GMailApiException : Exception
{
    public GMailApiException(string Mensaje) : base(Mensaje)
    {
    }
}

/// <summary>
/// One entry of the error's detail list, giving the domain, reason and location of a failure.
/// </summary>
public class CausaError
{
    public string domain { get; set; }
    public string reason { get; set; }
    public string message { get; set; }
    public string locationType { get; set; }
    public string location { get; set; }
}

/// <summary>
/// Gmail's top-level error: an HTTP-style status code, a message and its list of causes.
/// </summary>
public class ObjetoError
{
    public int code { get; set; }
    public string message { get; set; }
    public List<CausaError> errors { get; set; }
}

public class ObjetoBase : IObjetoConError
{
    public ObjetoError error { get; set; }

    /// <summary>
    /// A response counts as failed only when the error member was deserialized as non-null. Data
    /// fields are not checked.
    /// </summary>
    public bool ObjetoErrorTieneError()
    {
        return error != null;
    }

    /// <summary>
    /// Returns null when there is no error, so callers must test for null before throwing.
    /// Otherwise the error code is passed as format argument 0 and the message as argument 1 to the
    /// shared text. For example, code 401 with message "Invalid Credentials" produces one exception
    /// whose text is built from both.
    /// </summary>
    public Exception ObjetoErrorExcepcion()
    {
        return ObjetoErrorTieneError()
            ? new Exception(string.Format(Texto.MensajeErrorGmailEstandar, error.code, error.message))
            : null;
    }
}

public class Token : ObjetoBase
{
    /// <summary>
    /// Snake-case names match the token endpoint's JSON fields.
    /// </summary>
    public string access_token { get; set; }
    public string refresh_token { get; set; }
}

public class Profile : ObjetoBase
{
    public string EmailAddress { get; set; }
    public int MessagesTotal { get; set; }
    public int ThreadsTotal { get; set; }
    public string HistoryId { get; set; }
}

public class UserMessageAttachment
{
    public string attachmentId { get; set; }
    public string size { get; set; }
    public byte[] data { get; set; }
}

public class NameValue
{
    public string name { get; set; }
    public string value { get; set; }
}

public class PayLoad
{
    public string partId { get; set; }
    public string mimeType { get; set; }
    public string filename { get; set; }
    public List<NameValue> headers { get; set; }
    public UserMessageAttachment body { get; set; }
}
public class UserMessages: ObjetoBase
{
    /// <summary>
    /// Entries in this list hold ids only. The full content needs a separate request per message.
    /// </summary>
    public List<UserMessage> messages { get; set; }
    /// <summary>
    /// Null or absent when there is no further page to request.
    /// </summary>
    public string nextPageToken { get; set; }
    public uint resultSizeEstimate { get; set; }
}

// Gmail sends its 64-bit numbers (historyId, internalDate) as JSON strings.
[JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
public class UserMessage : ObjetoBase
{
    public string id { get; set; }
    public string threadId { get; set; }

    public List<string> labelIds { get; set; }
    public string snippet { get; set; }

    /// <summary>
    /// Read from a JSON string through the class-level number handling.
    /// </summary>
    public ulong historyId { get; set; }
    /// <summary>
    /// Milliseconds since the Unix epoch, which needs a long.
    /// </summary>
    public long internalDate { get; set; }

    public PayLoad payload { get; set; }
    public int sizeEstimate { get; set; }

    public string raw { get; set; }
}
