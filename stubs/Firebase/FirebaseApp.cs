// Stands in for Firebase's app object (Firebase.FirebaseApp, FirebaseOptions, DependencyStatus): no native parts, so dependencies are always available.
using System;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public class FirebaseOptions
    {
        public Uri DatabaseUrl { get; set; }
    }

    public class FirebaseApp
    {
        public static FrameTask<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return new FrameTask<DependencyStatus>(() => DependencyStatus.Available);
        }

        public static FirebaseApp Create(FirebaseOptions options)
        {
            return new FirebaseApp();
        }
    }
}
