/*
 * Contract with two methods that each take an Attachment: one attaches it, one updates it.
 */
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer {
	public interface IAttachable {
	
		void AttachFile(Attachment attachment);

		void UpdateAttachment(Attachment attachment);
	}
}
