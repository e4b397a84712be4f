/*
 * Carries the outcome of a sign-in to its handlers: whether the credentials were rejected and
 * whether an exception ended it.
 */
using System;

namespace DORVIREN.MINDASuite.Core.Android.Utilities.Events
{
    public class SignInCompletedEventArgs : EventArgs
    {
        public bool BadAuth { get; private set; }
        public bool Exception { get; private set; }

        public SignInCompletedEventArgs(bool badAuth, bool exception, bool hasAccount)
        {
            BadAuth = badAuth;
            Exception = exception;
        }
    }
}
