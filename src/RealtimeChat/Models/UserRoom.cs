/*
 * Joins one identity user to one chat room, recording when they joined, a role that defaults to
 * Member, and an optional last-read time.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Identity;

namespace RealtimeChat.Models
{
    public class UserRoom
    {
        [Required]
        public string UserId { get; set; } = string.Empty;
        public virtual IdentityUser User { get; set; } = null!;
        
        public int RoomId { get; set; }
        public virtual ChatRoom Room { get; set; } = null!;
        
        public DateTime JoinedAt { get; set; }
        public UserRole Role { get; set; } = UserRole.Member;
        public DateTime? LastReadAt { get; set; }
    }
}
