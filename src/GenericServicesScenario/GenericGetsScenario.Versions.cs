namespace TestScenarios.GenericServicesScenario
{
	using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;

	/// <summary>
	/// Scenario definition to the generic service methods on versioned objects
	/// </summary>
	public static partial class GenericGetsScenario
	{
		/// <summary>
		/// Creates a version of the object
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="entity">Object to create a version of</param>
		/// <param name="isNewDefinition">Whether it is the first version of a new name, rather than the next version of the name</param>
		/// <param name="approvalRole">Name of the role that approves the version's change set; empty keeps the change set's role</param>
		/// <returns>Returns the created version</returns>
		public static T CreateObjectVersion<T>(T entity, bool isNewDefinition, string approvalRole)
		{
			return (T)new CreateObjectVersionInput { Object = entity, IsNewDefinition = isNewDefinition, ApprovalRole = approvalRole }.CreateObjectVersionSync().Object;
		}

		/// <summary>
		/// Terminates all versions of the object
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="entity">A version of the object</param>
		/// <returns>Returns the terminated version</returns>
		public static T TerminateAllObjectVersions<T>(T entity)
		{
			return (T)new TerminateAllVersionsInput { Object = entity, IgnoreLastServiceId = true }.TerminateAllVersionsSync().Object;
		}

		/// <summary>
		/// Makes the version of the object the effective one
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="entity">The version to make effective</param>
		/// <returns>Returns the effective version</returns>
		public static T SetObjectVersionEffective<T>(T entity)
		{
			return (T)new SetObjectVersionEffectiveInput { Object = entity }.SetObjectVersionEffectiveSync().Object;
		}
	}
}
