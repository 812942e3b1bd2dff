namespace ChartboostSDK {
	/// <summary>
	/// Values run from 0 in declaration order; inserting a member shifts later values.
	/// </summary>
	public enum CBClickError {
		// The 'uri' returned from the remote site on click is invalid
		UriInvalid,
		// The 'uri' returned from the remote site contains an unrecognized scheme
		UriUnrecognized,
		// Failure to validate the PIN/age.
		AgeGateFailure,
		// An internal error occurred
		Internal
	}
}
