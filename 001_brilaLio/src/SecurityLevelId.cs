namespace brilaLio
{
	/// <summary>
	/// Kind of PDF security a page uses. Action clips store the member name, so the names must
	/// not change.
	/// </summary>
	public enum SecurityLevelId
	{
		PasswordSecurity,
		CertificateSecurity
	}
}
