/*
 * Base class for session managers. Initialize stores the context and checks that every manager
 * type named by GetManagerDependencies, found among the SessionContext's members by type, is
 * already initialized, throwing if one is not. Release clears that state. SubInit and SubRelease
 * start or stop a submanager with its owner and return it, so the call can sit inside an
 * assignment.
 */
using System;
using System.Reflection;
using MideTra.Serializer;
using System.Collections.Generic;

namespace Game.Session {

public abstract class BaseManager {
   protected static T SubInit<M, T>(M manager, T submanager) where T : SubManager<M> {
      submanager.Initialize(manager);
      return submanager;
   }
   protected static T SubRelease<M, T>(M manager, T submanager) where T : SubManager<M> {
      submanager.Release();
      return submanager;
   }

   public virtual void Initialize(SessionContext ctx) {
      // initialized is set before the dependency check, so it is already true if that check
      // throws.
      this.initialized = true;
      this.ctx = ctx;
      foreach (Type dependency in GetManagerDependencies()){
          List<MemberInfo> matches = TypeUtils.GetMembersByType(dependency, ctx);
          foreach (MemberInfo member in matches) {
              BaseManager man = TypeUtils.GetValue(member, ctx) as BaseManager;
              if (man == null || !man.initialized) {
                  throw new Exception("Dependency " + member + " not initialized in " + this);
              }
          }
      }
   }

   public virtual void Release(){
      ctx = null;
      initialized = false;
   }

   public virtual void Update() {

   }

   public abstract List<Type> GetManagerDependencies();

   public bool initialized {get; protected set ; }
   public SessionContext ctx { get; protected set; }
}

}
