/*
 * Records a call between an initiating user and a receiving user. It holds a status that starts as
 * Initiated, start and optional end times, an optional room, and an optional token.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Identity;

namespace RealtimeChat.Models
{
    public class VideoCall
    {
        public int Id { get; set; }
        
        [Required]
        public string InitiatorId { get; set; } = string.Empty;
        public virtual IdentityUser Initiator { get; set; } = null!;
        
        [Required]
        public string ReceiverId { get; set; } = string.Empty;
        public virtual IdentityUser Receiver { get; set; } = null!;
        
        public CallStatus Status { get; set; } = CallStatus.Initiated;
        public DateTime StartedAt { get; set; }
        /// <summary>
        /// Stays null while the call has no recorded end.
        /// </summary>
        public DateTime? EndedAt { get; set; }
        
        public int? RoomId { get; set; }
        public virtual ChatRoom? Room { get; set; }
        
        public string? CallToken { get; set; }
    }
}
