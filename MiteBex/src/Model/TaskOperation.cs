/*
 * One operation line in a task's time slot, holding nullable ids for operation, position, action
 * and response, each next to its description text, plus a note. Responses lists the
 * OperationResponse choices and has no initializer, so it stays null until set.
 */
using System.Collections.Generic;

namespace MiteBex.Model
{
    public class TaskOperation
    {
        public int Id { get; set; }
        public int TimeslotId { get; set; }

        public int? OperationId { get; set; }
        public string OperationDescription { get; set; }

        public int? PositionId { get; set; }
        public string PositionDescription { get; set; }

        public int? ActionId { get; set; }
        public string ActionDescription { get; set; }

        public int? ResponseId { get; set; }
        public string ResponseDescription { get; set; }

        public string Note { get; set; }

        public List<OperationResponse> Responses { get; set; }        
    }
}
