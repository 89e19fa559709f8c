/*
 * Reconciles a list of punches into an unnamed pair of ints.
 */
using System.Collections.Generic;

namespace Fabric.Services
{
    public interface ITraService
    {
        (int, int) Reconcile(List<TraPunch> punchHistory);
    }
}
