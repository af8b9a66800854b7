// Store stand-in (not a real app store): answers every ownership question with "not owned".
using Game.Services;
using Game.Util;

namespace Store {

public class StoreIapHandler : IIapHandler {
   public bool IsOwned(IAPType pack) => false;
}

}
