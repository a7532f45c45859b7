/*
 * Records metadata for one uploaded file: its stored and original names, path, content type, size
 * in bytes, upload time, uploader, and an optional room.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Identity;

namespace RealtimeChat.Models
{
    public class UploadedFile
    {
        public int Id { get; set; }
        
        [Required]
        public string FileName { get; set; } = string.Empty;
        
        public string OriginalFileName { get; set; } = string.Empty;
        
        public string FilePath { get; set; } = string.Empty;
        
        public string ContentType { get; set; } = string.Empty;
        
        public long FileSize { get; set; }
        
        public DateTime UploadedAt { get; set; }
        
        [Required]
        public string UploadedById { get; set; } = string.Empty;
        public virtual IdentityUser UploadedBy { get; set; } = null!;
        
        /// <summary>
        /// A null RoomId means the file belongs to no room, and Room is nullable to match.
        /// </summary>
        public int? RoomId { get; set; }
        public virtual ChatRoom? Room { get; set; }
    }
}
