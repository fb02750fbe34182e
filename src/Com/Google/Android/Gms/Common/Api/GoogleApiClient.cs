/*
 * Declares a result contract that exposes a status, and a generic callback that receives such a
 * result.
 */
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Common.Images;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }

    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}
