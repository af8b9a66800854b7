/*
 * Enums and small records shared by the sim: token kinds, genders, support task kinds and a
 * worker's peep id.
 */
namespace Game.Session.Sim {

public enum TokenType { Favors, Buzz }

public enum Gender { U, M, F }

public enum SupportTaskType { None, Housekeeping }

public class VisitorSpawnRequest {
}

public class WorkerInstance {
   public int peepid;
}

public class TrashTransferResult {
}

}
