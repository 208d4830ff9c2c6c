using Synchronic_World.DTO;
using Synchronic_World.Models.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Synchronic_World.Service
{
    /// <summary>
    /// cette classe représente le service opérant sur les utilisateurs
    /// </summary>
    public class UserService
    {
        /// <summary>
        /// le singleton de la classe UserService
        /// </summary>
        private static UserService instance;
        /// <summary>
        /// le service travaille sur le contexte de la requête en cours
        /// </summary>
        private static SynchronicWorldContext dbContext { get { return SynchronicWorldContext.getInstance(); } }

        /// <summary>
        /// méthode retournant toujours la même instance de la classe UserService
        /// </summary>
        /// <returns>l'instance unique du service UserService</returns>
        public static UserService getInstance()
        {
            // Two requests arriving together may each get past this check and build an instance.
            if (instance == null)
            {
                instance = new UserService();
            }

            return instance;
        }

        /// <summary>
        /// constructeur privé de la classe UserService
        /// </summary>
        private UserService()
        { }

        /// <summary>
        /// méthode retournant un utilisateur à partir de son id
        /// </summary>
        /// <param name="id">l'id de l'utilisateur</param>
        /// <returns>un utilisateur</returns>
        public UserDto getById(int id)
        {
            UserDto user = null;
            // Returns null when no user has this id; a DTO is built only from a found entity.
            UserEntity ent = dbContext.Users.Where(u => u.UserId == id).FirstOrDefault();
            if (ent != null)
            {
                user = UserDto.entityToDto(ent);
            }

            return user;
        }

        /// <summary>
        /// méthode retournant un utilisateur à partir de son pseudo
        /// </summary>
        /// <param name="pseudo">le pseudo de l'utilisateur</param>
        /// <returns>un utilisateur</returns>
        public UserEntity getByPseudo(string pseudo)
        {
            // Unlike getById, this returns the entity itself rather than a DTO, or null when no
            // pseudo matches.
            return dbContext.Users.Where(u => u.Pseudo == pseudo).FirstOrDefault();
        }

        /// <summary>
        /// méthode retournant tous les utilisateurs
        /// </summary>
        /// <returns>la liste des utilisateurs</returns>
        public List<UserDto> getAll()
        {
            // ToList loads the whole Users table in one query before every row is converted.
            return UserDto.entitiesToDtos(dbContext.Users.ToList());
        }

        /// <summary>
        /// méthode permettant d'ajouter un nouvel utilisateur
        /// </summary>
        /// <param name="user">l'utilisateur à ajouter</param>
        public void add(UserDto user)
        {
            UserEntity userEnt = UserDto.dtoToEntity(user);
            dbContext.Users.Add(userEnt);

            // Failures here are not caught, so a failed insert reaches the caller as an exception.
            dbContext.SaveChanges();
        }

        /// <summary>
        /// méthode permettant de mettre à jour un utilisateur existant
        /// </summary>
        /// <param name="userUpdated">les infos utilisateur à donner</param>
        /// <param name="userToUpdateId">l'id de l'utilisateur à mettre à jour</param>
        /// <returns>"ok" si ok, "error" sinon</returns>
        public string Update(UserDto userUpdated, int userToUpdateId)
        {
            string res = "ok";

            try
            {
                // An unknown id skips the update and still returns "ok".
                var userToUpdate = dbContext.Users.Where(u => u.UserId == userToUpdateId).FirstOrDefault();

                if (userToUpdate != null)
                {
                    // Only Mail and Pseudo are copied; every other column keeps its stored value.
                    userToUpdate.Mail = userUpdated.Mail;
                    userToUpdate.Pseudo = userUpdated.Pseudo;

                    dbContext.Users.Attach(userToUpdate);
                    // Modified flags every property, so SaveChanges writes all columns of the row,
                    // not only the two copied ones.
                    dbContext.Entry(userToUpdate).State = System.Data.Entity.EntityState.Modified;

                    dbContext.SaveChanges();
                }
            }
            catch (Exception)
            {
                // Any exception, including a failed save, becomes "error" and its details are
                // dropped.
                res = "error";
            }
            
            return res;
        }

        /// <summary>
        /// méthode permettant de supprimer un utilisateur
        /// </summary>
        /// <param name="userId">l'id de l'utilisateur à supprimer</param>
        /// <returns>"ok" si ok, "error" sinon</returns>
        public string Delete(int userId)
        {
            string res = "ok";

            try
            {
                // As in Update, an unknown id removes nothing and still returns "ok".
                var userToDelete = dbContext.Users.Where(u => u.UserId == userId).FirstOrDefault();

                if (userToDelete != null)
                {
                    dbContext.Users.Attach(userToDelete);
                    dbContext.Users.Remove(userToDelete);

                    dbContext.SaveChanges();
                }
            }
            catch (Exception)
            {
                res = "error";
            }

            return res;
        }
    }
}
