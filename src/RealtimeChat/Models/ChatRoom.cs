/*
 * Describes a chat room with a required name of at most 100 characters, its creator, its type, an
 * active flag, and the messages and user memberships that point back to it.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Identity;

namespace RealtimeChat.Models
{
    public class ChatRoom
    {
        public int Id { get; set; }
        
        [Required]
        [MaxLength(100)]
        public string Name { get; set; } = string.Empty;
        
        public string? Description { get; set; }
        public DateTime CreatedAt { get; set; }
        
        public string CreatedBy { get; set; } = string.Empty;
        public virtual IdentityUser Creator { get; set; } = null!;
        
        public RoomType Type { get; set; } = RoomType.Group;
        
        public bool IsActive { get; set; } = true;
        
        /// <summary>
        /// Both collections start as empty lists, so items can be added to a new room without a
        /// null check.
        /// </summary>
        public virtual ICollection<ChatMessage> Messages { get; set; } = new List<ChatMessage>();
        public virtual ICollection<UserRoom> Users { get; set; } = new List<UserRoom>();
    }
}
