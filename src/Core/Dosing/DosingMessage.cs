namespace BrimeDex.DIF4.Core.Dosing {
	using System;

	using BrimeDex.APIShared;

	using BrimeDex.DIF4.Screening.Dosing;

	/// <summary>
	/// Represents a message object.
	/// </summary>
	/// <remarks>
	/// This object provides warnings from a dose screening session.  Messages
	/// are generated and included in the DoseScreeningContext.ErrorMessages
	/// property in the flow of performing a dose screening session in DIF4.
	/// This message object offers a category (type) and the warning string
	/// message.
	/// </remarks>
	[Serializable()]
	public sealed class DosingMessage {
		private string message;

		private DosingMessageType type;

		#region Properties

		/// <summary>
		/// Represents the type/category of this message
		/// </summary>
		public DosingMessageType Type {
			get {
				return this.type;
			}
		}

		/// <summary>
		/// Represents the string value of this message
		/// </summary>
		public string Message {
			get {
				return this.message;
			}
		}
		#endregion

		#region DosingMessage Constructor
		/// <summary>
		/// Initializes the DosingMessage object.
		/// </summary>
		/// <param name="message">Message.</param>
		/// <param name="type">Message Type.</param>
		internal DosingMessage(string message, DosingMessageType type) {
			// The text is stored without checks. ToString covers a null value.
			this.type = type;
			this.message = message;
		}
		#endregion
		#region ToString override
		/// <summary>
		/// Returns a raw interpretation of the DosingMessage.Message property.
		/// </summary>
		public override string ToString() {
			// Null or whitespace text prints as an empty string.
			if (!String.IsNullOrWhiteSpace(this.message) ) {
                return this.message;
            }
			return String.Empty;
		}
		#endregion
		#region Equals method
		/// <summary>
		/// Determines whether two DosingMessage objects have the same value.
		/// </summary>
		/// <param name="other">DosingMessage object.</param>
		/// <returns>True if the two DosingMessage objects have the same value.</returns>
		public bool Equals(DosingMessage other) {
			// This overload does not override object.Equals. Collections and lookups that use
			// default equality therefore still compare messages by reference. Here messages match
			// only when both type and text are equal.
			return other != null && other.type.Equals(this.type) && other.Message.Equals(this.Message);
		}
		#endregion
		#region ToArray Method
		/// <summary>
		/// Wraps this DosingMessage instance into an array.
		/// </summary>
		/// <returns>An array holding only this DosingMessage.</returns>
		public DosingMessage[] ToArray() {
			// Lets a single message be passed where an array of messages is expected.
			return new DosingMessage[] { this };
		}
		#endregion
	}
}
