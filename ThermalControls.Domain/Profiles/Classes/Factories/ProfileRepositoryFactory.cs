namespace GarriVel.ThermalControls.Domain.Profiles.Classes.Factories
{
    public static class ProfileRepositoryFactory
    {
        private static readonly object sync = new object();
        private static ProfileRepositoryClass repository;

        /// <summary>
        /// The process's shared repository, loaded from disk; every caller releases it once, and after the
        /// last release the next caller gets a new one.
        /// </summary>
        public static ProfileRepository ProfileRepositoryforController
        {
            get
            {
                lock (sync)
                {
                    if (repository == null || !repository.Take())
                    {
                        repository = new ProfileRepositoryClass();
                        repository.Init();
                        repository.ReadProfilesFromDisk();
                        repository.Take();
                    }
                    return repository;
                }
            }
        }
    }
}
